// Stand-in for the backup engine WDBackup.exe, a program of the maker's that is not part of this
// project: it takes "<planID> backup [arguments]", reports what it was asked and exits.
using System;
using System.Linq;

namespace WDBackup
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2 || args[1] != "backup")
            {
                Console.Error.WriteLine("usage: WDBackup.exe <planID> backup [arguments]");
                return 1;
            }

            Console.WriteLine("WDBackup: backup of plan {0} asked, arguments: {1}", args[0], string.Join(" ", args.Skip(2)));
            return 0;
        }
    }
}

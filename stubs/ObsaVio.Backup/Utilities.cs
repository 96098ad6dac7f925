// Stand-in for the maker's backup library (ObsaVio.Backup.Utilities).
using System.IO;

namespace ObsaVio.Backup
{
    public static class Utilities
    {
        /// <summary>
        /// The path a volume is known by, ending in a directory separator. Linux has no volume
        /// GUID names, so a drive's path is its root folder itself.
        /// </summary>
        public static string GetAbstractPathWithTrailingDirectorySeparatorChar(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}

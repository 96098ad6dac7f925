// Example: does WCF's part for the backup service and no more. It creates the service object once,
// as ServiceHost does for a single-instance service, starts the scheduler beside it, then reads one
// IQuareTia call a line from standard input ("OperationName arg1 arg2 ...", quotes around an
// argument with blanks) and prints the return value and the out values.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using QuareTia;
using QuareTia.Scheduler;

namespace ServiceHost
{
    class Program
    {
        static void Main()
        {
            // The service program loads its strings in Main, before it opens its host.
            typeof(IQuareTia).Assembly.GetType("QuareTia.Program").GetMethod("LoadLocale", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            IQuareTia service = new QuareTia.QuareTia();
            var scheduler = new ScheduleManager();
            scheduler.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                    .Select(x => x.Groups[1].Success ? x.Groups[1].Value : x.Groups[2].Value).ToArray();
                if (words.Length == 0)
                {
                    continue;
                }

                MethodInfo operation = typeof(IQuareTia).GetMethod(words[0]);
                if (operation == null)
                {
                    Console.WriteLine("{0}: no such operation", words[0]);
                    continue;
                }

                ParameterInfo[] parameters = operation.GetParameters();
                object[] arguments = new object[parameters.Length];
                int next = 1;
                foreach (ParameterInfo parameter in parameters.Where(x => !x.IsOut))
                {
                    arguments[parameter.Position] = next < words.Length
                        ? Convert.ChangeType(words[next++], parameter.ParameterType)
                        : parameter.DefaultValue;
                }

                try
                {
                    object result = operation.Invoke(service, arguments);
                    Console.WriteLine(operation.ReturnType == typeof(void) ? words[0] + ": done" : words[0] + " = " + Show(result));
                    foreach (ParameterInfo parameter in parameters.Where(x => x.IsOut))
                    {
                        Console.WriteLine("  {0} = {1}", parameter.Name, Show(arguments[parameter.Position]));
                    }
                }
                catch (TargetInvocationException ex)
                {
                    Console.WriteLine("{0} failed: {1}", words[0], ex.InnerException.Message);
                }
            }

            scheduler.Stop();
        }

        static string Show(object value)
        {
            return value == null ? "(null)" : value is string[] ? "[" + string.Join(", ", (string[])value) + "]" : value.ToString();
        }
    }
}

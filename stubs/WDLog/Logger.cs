// Stand-in for the maker's WDLog library: a text log file under the user's application data
// folder ("<AppName>/<LogFileName>"); errors are also written to the process's standard error.
using System;
using System.Collections.Specialized;
using System.IO;

namespace WDLog
{
    public class Logger
    {
        private static readonly TextWriter StandardError = new StreamWriter(Console.OpenStandardError()) { AutoFlush = true };
        private readonly object sync = new object();
        private readonly string fileName;
        private readonly long maxSize;

        public Logger(NameValueCollection settings)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), settings["AppName"] ?? string.Empty);
            Directory.CreateDirectory(folder);
            this.fileName = Path.Combine(folder, settings["LogFileName"] ?? "log.txt");
            int megaBytes;
            this.maxSize = (int.TryParse(settings["LogFileMaxSize"], out megaBytes) ? megaBytes : 16) * 1024L * 1024L;
        }

        public void Log(string message, string location = "", Exception exception = null, int stackFrameLevel = 0)
        {
            this.Write("INFO", message, location, exception);
        }

        public void LogWarning(string message, string location = "", Exception exception = null, int stackFrameLevel = 0)
        {
            this.Write("WARNING", message, location, exception);
        }

        public void LogError(string message, string location)
        {
            this.LogError(message, location, null, 0);
        }

        public void LogError(string message, string location = "", Exception exception = null, int stackFrameLevel = 0)
        {
            StandardError.WriteLine(this.Write("ERROR", message, location, exception));
        }

        /// <summary>
        /// Every entry is written through at once, so there is nothing left to flush.
        /// </summary>
        public void FlushLog()
        {
        }

        private string Write(string level, string message, string location, Exception exception)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}{4}", DateTime.Now, level, location, message,
                exception == null ? string.Empty : Environment.NewLine + exception);
            lock (this.sync)
            {
                // A file past the size limit is started again rather than grown.
                if (File.Exists(this.fileName) && new FileInfo(this.fileName).Length > this.maxSize)
                {
                    File.Delete(this.fileName);
                }
                File.AppendAllText(this.fileName, line + Environment.NewLine);
            }
            return line;
        }
    }
}

/*
 * Supplies a shared logger, created on the first access to Logger and reused after that. It writes
 * text logs named after the plugin, under the application name combined with the current Windows
 * user name, with a LogFileMaxSize value of 16.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using WDAppPlugin;

namespace ObsaVio.BackupPlugin
{
    internal class WDLog
    {
        public static string PluginName = "WD Backup Menu";
        public static string AppName = "WD Backup";

        private static ILog _logger;
        public static ILog Logger 
        {
            get
            {
                if (_logger == null)
                {
                    _logger = LogFactory.CreateLogger(new NameValueCollection
                    {
                        {"AppName", Path.Combine(AppName, Environment.UserName)},
                        {"LogType", "txt"},
                        {"LogFileName", WDLog.PluginName + ".log"},
                        {"LogFileMaxSize", "16"}
                    });
                }
                return _logger;
            }
        }
    }
}

// Stand-in for the maker's app plugin library (WDAppPlugin): the locale, log and update services it
// gives plugins. Strings come from WDLocale and logs go through WDLog; the update service stands in
// for the maker's update server.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using WDLocale;

namespace WDAppPlugin
{
    public static class LocaleFactory
    {
        /// <summary>
        /// Each key is a TMX file, looked up in the common locale folder, then in "Locale" beside the
        /// program; its value is the app name its strings are registered under.
        /// </summary>
        public static ILocale CreateLocale(NameValueCollection settings)
        {
            foreach (string key in settings.Keys)
            {
                string fileName = Path.Combine(LocaleMgr.CommonLocaleFolder, key);
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(LocaleMgr.GetExecutableDirectory(), "Locale", Path.GetFileName(key));
                }
                if (File.Exists(fileName))
                {
                    LocaleMgr.AddLocaleFromXmlFile(fileName, settings[key]);
                }
            }
            return new Locale();
        }

        private class Locale : ILocale
        {
            public string LookupString(string tuid, string appName)
            {
                return LocaleMgr.Instance.LookupString(tuid, appName);
            }

            public bool IsLastKeyFound { get { return LocaleMgr.Instance.IsLastKeyFound; } }

            public CultureInfo[] GetCultures()
            {
                return LocaleMgr.Instance.GetCultures();
            }
        }
    }

    public static class LogFactory
    {
        public static ILog CreateLogger(NameValueCollection settings)
        {
            return new PluginLog(new WDLog.Logger(settings));
        }

        private class PluginLog : ILog
        {
            private readonly WDLog.Logger logger;

            public PluginLog(WDLog.Logger logger)
            {
                this.logger = logger;
            }

            public void Log(string message, string location, Exception exception, int stackFrameLevel)
            {
                this.logger.Log(message, location, exception, stackFrameLevel);
            }

            public void LogError(string message, string location, Exception exception, int stackFrameLevel)
            {
                this.logger.LogError(message, location, exception, stackFrameLevel);
            }
        }
    }

    public static class UpdateFactory
    {
        public static IUpdate CreateUpdate()
        {
            return new Update();
        }

        /// <summary>
        /// Stands in for the update server: the newest version of a software ID is the one written
        /// in the file "ObsaVio/Updates/&lt;software ID&gt;.version" of the user's app data folder.
        /// </summary>
        private class Update : IUpdate
        {
            private static string NewestVersion(string softwareID, string version)
            {
                string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaVio", "Updates", softwareID + ".version");
                return File.Exists(fileName) ? File.ReadAllText(fileName).Trim() : version;
            }

            public bool IsUpdateAvailable(string softwareID, string version, out string newVersion)
            {
                newVersion = NewestVersion(softwareID, version);
                return new Version(newVersion) > new Version(version);
            }

            /// <summary>
            /// Only reports the update it would offer.
            /// </summary>
            public void PresentUpdateDialog(string title, string softwareID, string version)
            {
                Console.WriteLine("{0}: update of {1} from {2} to {3}", title, softwareID, version, NewestVersion(softwareID, version));
            }
        }
    }
}

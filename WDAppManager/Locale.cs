/*
 * Holds one process-wide locale object, built in the static constructor from the AppName and
 * Locale settings, and looks up strings by key for that application name, logging an error when a
 * key is absent.
 */
using System.Collections.Specialized;
using System.IO;

using WDAppPlugin;

namespace WDAppManager
{
    class Locale
    {
        public static WDAppPlugin.ILocale Instance { get { return _instance; } }

        private static string appName;
        private static WDAppPlugin.ILocale _instance;

        public static string GetLocalizedString(string tuid)
        {
            var result = _instance.LookupString(tuid, appName);

            // IsLastKeyFound reflects the lookup just made, so it is read right after
            // LookupString; the result is returned even when not found.
            if (!_instance.IsLastKeyFound)
            {
                Log.Logger.LogError("Localization string not found. Key = " + tuid, "WDAppManager.Locale.GetLocalizedString");
            }

            return result;
        }

        static Locale()
        {
            appName = AppSettings.GetAppSetting("AppName");
            // For AppName "X" and Locale "en.xml" this gives the relative path X\en.xml.
            string filePath = Path.Combine(appName, AppSettings.GetAppSetting("Locale"));
            _instance = WDAppPlugin.LocaleFactory.CreateLocale(new NameValueCollection { { filePath, appName } });
        }
    }
}

/*
 * Builds one shared locale object in the static constructor, from a path under "WD Backup" named
 * by the "Locale" app setting, and hands it to every caller through Instance.
 */
using System.Collections.Specialized;

using WDAppPlugin;

namespace ObsaVio.BackupPlugin
{
    internal static class LocaleMgr
    {
        private static ILocale _instance;

        static LocaleMgr()
        {
            var path = System.IO.Path.Combine("WD Backup", DllAppSettings.GetAppSetting("Locale"));
            _instance = LocaleFactory.CreateLocale(new NameValueCollection
                {
                    {path, "ZaldeLix"}
                });
        }

        public static ILocale Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}

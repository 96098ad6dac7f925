/*
 * Reads key/value application settings from the configuration file tied to this assembly's
 * location, opening it once on first use and caching the collection.
 */
using System.Configuration;
using System.Reflection;

namespace WDAppManager
{
    class AppSettings
    {
        #region Helper methods

        public static string dllPath { get { return Assembly.GetAssembly(typeof(AppSettings)).Location; } }

        private static KeyValueConfigurationCollection _settings;

        public static KeyValueConfigurationCollection Settings
        {
            get
            {
                // The file is opened only once; if the configuration comes back null, _settings
                // stays null and each later access tries again.
                if (_settings == null)
                {
                    Configuration config = ConfigurationManager.OpenExeConfiguration(dllPath);

                    if (config != null)
                    {
                        _settings = config.AppSettings.Settings;
                    }
                }

                return _settings;
            }
        }

        public static string GetAppSetting(string key)
        {
            try
            {
                // A missing key gives a null element, so .Value throws; that, or a null Settings,
                // is caught, e.g. GetAppSetting("Missing") returns "".
                return Settings[key].Value;
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion Helper methods
    }
}

/*
 * Reads appSettings from the configuration file tied to this plugin's own assembly rather than the
 * host executable, loading it once on first access and caching the collection in a static field.
 */
using System;
using System.Reflection;
using System.Configuration;


namespace ObsaVio.BackupPlugin
{
    internal class DllAppSettings
    {
        static private KeyValueConfigurationCollection _settings;
        static public string dllPath
        {
            get
            {
                return Assembly.GetAssembly(typeof(DllAppSettings)).Location;
            }
        }
        static public KeyValueConfigurationCollection Settings
        {
            get
            {
                // If OpenExeConfiguration returns null, nothing is cached and the next access
                // tries again.
                if (_settings == null)
                {
                    var configFile = ConfigurationManager.OpenExeConfiguration(dllPath);
                    if (configFile != null)
                    {
                        _settings = configFile.AppSettings.Settings;
                    }
                }
                return _settings;
            }
        }

        static public string GetAppSetting(string key)
        {
            try
            {
                // A missing key makes the indexer return null, so .Value throws; that, or a null
                // Settings, yields an empty string.
                return Settings[key].Value;
            }
            catch
            {
                return String.Empty;
            }
        }
    }
}

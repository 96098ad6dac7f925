/*
 * Finds the installed product version through Windows Installer, then checks for updates on a
 * timer, publishing the results in static fields that other code reads. The constructor reads the
 * software ID and upgrade code from the plugin's settings and asks msi.dll for the version of the
 * related product. It then starts a timer that first fires after 30 seconds and after that once a
 * day. Each tick stores whether the update service reports an update, and any exception sets the
 * flag to false and is logged. Dispose stops the timer.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using WDAppPlugin;
using WDLog = ObsaVio.BackupPlugin.WDLog;

namespace ObsaVio.BackupPlugin.Models
{
    class SoftwareUpdate : IDisposable
    {
        public static string SoftwareID = string.Empty; 
        public static string ProductVersion = string.Empty; 
        public static bool IsUpdateAvailable = false;

        private Timer updateCheckTimer; 
        private const int ERROR_SUCCESS = 0;

        [DllImport("msi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern uint MsiEnumRelatedProducts(string strUpgradeCode, int reserved, int iIndex, [Out] StringBuilder sbProductCode);

        [DllImport("msi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern Int32 MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref Int32 len);

        public void Dispose()
        {
            this.updateCheckTimer.Dispose();
        }

        /// <summary>
        /// Get our installed version based on upgrade code
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <returns></returns>
        private Version GetInstalledVersion(string upgradeCode)
        {
            Version installed = null;

            StringBuilder productCode = new StringBuilder(255);
            StringBuilder versionString = new StringBuilder(255);
            Int32 len = 255;

            // Only the first product registered under the upgrade code (index 0) is checked; if
            // there is none or either call fails, null is returned.
            if (MsiEnumRelatedProducts(upgradeCode, 0, 0, productCode) == ERROR_SUCCESS)
            {
                var result = MsiGetProductInfo(productCode.ToString(), "VersionString", versionString, ref len);
                if (result == ERROR_SUCCESS)
                {
                    installed = new Version(versionString.ToString());
                }
            }
            return installed;
        }

        public SoftwareUpdate()
        {
            SoftwareID = DllAppSettings.GetAppSetting("UpdateSWID");
            if (Environment.Is64BitOperatingSystem)
            {
                SoftwareID = DllAppSettings.GetAppSetting("UpdateSWID");
            }

            ProductVersion = "1.0.0";
            string upgradeCode = DllAppSettings.GetAppSetting("UpgradeCode");
            Version installedVersion = GetInstalledVersion(upgradeCode);
            if (null != installedVersion)
            {
                ProductVersion = string.Format("{0}.{1}.{2}", installedVersion.Major, installedVersion.Minor, installedVersion.Build);
            }

            this.updateCheckTimer = new Timer((x) =>
            {
                this.OnCheckForUpdate();
            });
            this.updateCheckTimer.Change(new TimeSpan(0, 0, 30), new TimeSpan(1, 0, 0, 0));
        }

        private void OnCheckForUpdate()
        {
            try
            {
                string version;
                IsUpdateAvailable = UpdateMgr.Instance.IsUpdateAvailable(SoftwareID, ProductVersion, out version);
            }
            catch (Exception ex)
            {
                IsUpdateAvailable = false;
                var prefix = this.GetType().Name + ": " + System.Reflection.MethodBase.GetCurrentMethod();
                WDLog.Logger.LogError(ex.Message, prefix, ex);
            }
        }
    }
}

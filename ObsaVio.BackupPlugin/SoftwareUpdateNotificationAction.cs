/*
 * Notification action that opens the update dialog when triggered, passing a localized window
 * title plus the software ID and product version that SoftwareUpdate keeps in static fields. The
 * four string properties are plain settable values, and Dispose does nothing.
 */
using System;
using WDAppPlugin;
using WDNotify.Functions;
using ObsaVio.BackupPlugin.Models;

namespace ObsaVio.BackupPlugin
{
    public class SoftwareUpdateNotificationAction : IWDNotificationAction, IPropertyBag, IDisposable
    {
        #region IWDNotificationAction Members

        public string Type { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public void DoAction()
        {
            UpdateMgr.Instance.PresentUpdateDialog(LocaleMgr.Instance.LookupString("MAIN_win", "ZaldeLix"), SoftwareUpdate.SoftwareID, SoftwareUpdate.ProductVersion);
        }

        public void Dispose()
        {
            return;
        }

        /// <summary>
        /// unused
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PropertyBag { get; protected set; }
        #endregion
    }
}

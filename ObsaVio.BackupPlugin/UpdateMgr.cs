/*
 * Holds one update-service object, built by UpdateFactory in the static constructor the first time
 * the class is used, and hands that same object to every caller through Instance.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using WDAppPlugin;


namespace ObsaVio.BackupPlugin
{
    internal static class UpdateMgr
    {
        private static IUpdate _instance;

        static UpdateMgr()
        {
            _instance = UpdateFactory.CreateUpdate();
        }

        public static IUpdate Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}

// Stand-in for the maker's backup library (ObsaVio.Backup.Events): the per-user named event that
// tells every running backup engine of the user to stop.
using System.Security.Principal;
using System.Threading;

namespace ObsaVio.Backup.Events
{
    public class StopAllBackups : EventWaitHandle
    {
        public StopAllBackups()
            : base(false, EventResetMode.ManualReset, string.Format("Backups-{0}-StopAll", WindowsIdentity.GetCurrent().User))
        {
        }
    }
}

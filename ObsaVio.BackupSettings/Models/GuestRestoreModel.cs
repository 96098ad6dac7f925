using System.Collections.Generic;
using System.Linq;
using ObsaVio.Backup;

namespace ObsaVio.BackupSettings.Models
{
    /// <summary>
    /// The one plan of a guest's restore, which the app saves for the restore and removes after it.
    /// </summary>
    public class GuestRestoreModel : IModel
    {
        public GuestRestoreModel(IBackupPlan plan)
        {
            this.Plans = new List<IBackupPlan> { plan };
            this.SelectedPlan = plan;
        }

        public List<IBackupPlan> Plans { get; private set; }

        public IBackupPlan SelectedPlan { get; set; }

        public void Remove()
        {
            this.Plans.Remove(this.SelectedPlan);
            this.SelectedPlan = this.Plans.FirstOrDefault();
        }

        public void Add(IBackupPlan plan)
        {
            this.Plans.Add(plan);
            this.SelectedPlan = plan;
        }
    }
}

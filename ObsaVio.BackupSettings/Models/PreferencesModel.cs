/*
 * Keeps the user's backup plans in memory together with a selection. The plans are loaded once
 * from BackupPlanService when the model is built. Every add or remove is written through to that
 * service before the list and the selection change.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;

namespace ObsaVio.BackupSettings.Models
{
    /// <summary>
    /// The user's saved backup plans.
    /// </summary>
    public class PreferencesModel : IModel
    {
        public PreferencesModel()
        {
            this.Plans = BackupPlanService.GetBackupPlans().ToList();
            this.SelectedPlan = this.Plans.FirstOrDefault();
        }

        public List<IBackupPlan> Plans { get; private set; }

        public IBackupPlan SelectedPlan { get; set; }

        /// <summary>
        /// Deletes the selected plan and selects the first one left.
        /// </summary>
        public void Remove()
        {
            // With nothing selected, for example when the list is empty, Remove does nothing at
            // all.
            if (this.SelectedPlan != null)
            {
                BackupPlanService.Remove(this.SelectedPlan);
                this.Plans.Remove(this.SelectedPlan);
                this.SelectedPlan = this.Plans.FirstOrDefault();
            }
        }

        public void Add(IBackupPlan plan)
        {
            BackupPlanService.Save(plan);
            this.Plans.Add(plan);
            this.SelectedPlan = plan;
        }
    }
}

using System.Collections.Generic;
using ObsaVio.Backup;

namespace ObsaVio.BackupSettings.Models
{
    /// <summary>
    /// type containing the model for the whole view
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// this is the list of backup plans
        /// </summary>
        List<IBackupPlan> Plans { get; }

        /// <summary>
        /// It contains the current selected item at index. so that don't lost 
        /// the user selection while navigation
        /// </summary>
        IBackupPlan SelectedPlan { get; set; }

        /// <summary>
        /// Remove a Model from list
        /// </summary>
        void Remove();

        /// <summary>
        /// Add a new Model to plan list and select the added plan
        /// </summary>
        /// <param name="plan"></param>
        void Add(IBackupPlan plan);
    }
}

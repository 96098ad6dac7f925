using MVVM;
using ObsaVio.BackupSettings.Models;

namespace ObsaVio.BackupSettings.ViewModels
{
    /// <summary>
    /// The preferences window: the plans of the model, on the backup (0) or the restore (1) option.
    /// </summary>
    public class Preferences : ObservableObject
    {
        private int optionIndex;

        public Preferences(IModel model, int index)
        {
            this.Model = model;
            this.optionIndex = index;
        }

        public IModel Model { get; private set; }

        public int OptionIndex
        {
            get { return this.optionIndex; }
            set { this.optionIndex = value; this.NotifyPropertyChanged(() => this.OptionIndex); }
        }
    }

    /// <summary>
    /// The preferences of a guest's restore, on the restore option.
    /// </summary>
    public class GuestRestorePreferences : Preferences
    {
        public GuestRestorePreferences(IModel model)
            : base(model, 1)
        {
        }
    }
}

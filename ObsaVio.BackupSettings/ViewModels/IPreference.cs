using System;

using MVVM;

namespace ObsaVio.BackupSettings.ViewModels
{
    /// <summary>
    /// A ViewModel for the navigation panel. Each Model in the Model collection will have an instance of Item as ViewModel
    /// </summary>
    public interface IPreference
    {
        //A Local Icon for Item representation
        Uri Icon { get; }

        //PreferenceName as the title of Item representation
        string PreferenceName { get; }
    }
}

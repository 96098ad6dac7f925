// Plain stand-in for the maker's backup configuration library (ObsaVio.BackupConfig), which holds the
// settings app's wizard, restore picker and their views; here only what the settings app calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using ObsaVio.Backup;

namespace ObsaVio.BackupConfig
{
    public static class PluginManager
    {
        private static readonly CredentialsService credentialsService = new CredentialsService();

        /// <summary>
        /// The views of the configuration plugins; this stand-in has none.
        /// </summary>
        public static IEnumerable<ResourceDictionary> DataTemplates
        {
            get { return Enumerable.Empty<ResourceDictionary>(); }
        }

        public static CredentialsService CredentialsService
        {
            get { return credentialsService; }
        }
    }

    public class CredentialsService
    {
        public string TransportPluginsPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"); }
        }

        public string CredentialsPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaVio", "Credentials"); }
        }

        /// <summary>
        /// The backups in a target's store: one per folder of its "WD Backup.swstor".
        /// </summary>
        public IEnumerable<IBackupMetadata> ListMetadata(string rootStore)
        {
            string store = Path.Combine(rootStore ?? string.Empty, "WD Backup.swstor");
            return Directory.Exists(store)
                ? Directory.GetDirectories(store).Select(x => (IBackupMetadata)new BackupMetadata(x)).ToList()
                : new List<IBackupMetadata>();
        }

        private class BackupMetadata : IBackupMetadata
        {
            public BackupMetadata(string location)
            {
                this.BackupStoreLocation = location;
            }

            public string BackupStoreLocation { get; private set; }
        }
    }

    public static class Services
    {
        public static LoggerService LoggerService { get; private set; }

        public static DialogService DialogService { get; private set; }

        public static void Compose()
        {
            LoggerService = new LoggerService();
            DialogService = new DialogService();
        }
    }

    /// <summary>
    /// The settings app's log, "WD Backup/&lt;user&gt;/ZaldeLixSettings.log" in the app data folder.
    /// </summary>
    public class LoggerService
    {
        private readonly WDLog.Logger logger = new WDLog.Logger(new NameValueCollection
        {
            { "AppName", Path.Combine("WD Backup", Environment.UserName) },
            { "LogFileName", "ZaldeLixSettings.log" }
        });

        public void LogError(string message)
        {
            this.logger.LogError(message, string.Empty);
        }
    }

    public class DialogService
    {
        public void ShowError(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// The window the configuration views are shown in.
    /// </summary>
    public class ModelWindow : Window
    {
        public ModelWindow()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.SetBinding(ContentProperty, new System.Windows.Data.Binding());
        }
    }
}

namespace ObsaVio.BackupConfig.Models
{
    /// <summary>
    /// The state of the configure wizard.
    /// </summary>
    public class ConfigModel
    {
    }
}

namespace ObsaVio.BackupConfig.ViewModels
{
    /// <summary>
    /// The view model of a dialog that ends by one of its three results.
    /// </summary>
    public abstract class DialogViewModel
    {
        public Action DialogResultTrueAction { get; set; }
        public Action DialogResultFalseAction { get; set; }
        public Action DialogResultNullAction { get; set; }
    }

    /// <summary>
    /// The configure wizard: a backup plan, or a restore when isBackup is false.
    /// </summary>
    public class CreateBackupPlanViewModel : DialogViewModel
    {
        public CreateBackupPlanViewModel(ObsaVio.BackupConfig.Models.ConfigModel model, bool isBackup)
        {
        }
    }

    /// <summary>
    /// The choice among the backups found on a guest's target.
    /// </summary>
    public class GuestRestoreViewModel : DialogViewModel
    {
        public GuestRestoreViewModel(IEnumerable<IBackupMetadata> metadata)
        {
        }

        public IBackupMetadata SelectedBackup { get; set; }
    }
}

/*
 * Hosts whichever view model the app sets as its DataContext. The constructor merges every
 * resource dictionary from PluginManager.DataTemplates into the window's resources so their
 * templates resolve here, and both handlers close the window.
 */
using System.Windows;
using System.Windows.Input;
using ObsaVio.BackupConfig;

namespace ObsaVio.BackupSettings
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            foreach (ResourceDictionary resourceDictionary in PluginManager.DataTemplates)
            {
                this.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
    }
}

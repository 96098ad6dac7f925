using System.Windows;

namespace WDAppManager
{
    /// <summary>
    /// The list of notifications the plugins posted, with their actions; one window at a time.
    /// </summary>
    internal partial class NotificationWindow : Window
    {
        private static NotificationWindow instance;

        private NotificationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the window over the view model's notifications, or brings the open one to the front.
        /// </summary>
        internal static void ShowInstance(NotificationViewModel viewModel)
        {
            if (instance == null)
            {
                instance = new NotificationWindow() { DataContext = viewModel };
                instance.Closed += (sender, e) => instance = null;
            }
            instance.Show();
            instance.Activate();
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

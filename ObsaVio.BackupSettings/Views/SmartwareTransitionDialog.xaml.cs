/*
 * Code-behind for a WPF user control whose markup is loaded at construction; it also carries a
 * settable checked flag.
 */
using System.Windows.Controls;
using ObsaVio.BackupSettings.ViewModels;

namespace ObsaVio.BackupSettings.Views
{
    /// <summary>
    /// Interaction logic for SmartwareTransitionDialog.xaml
    /// </summary>
    public partial class SmartwareTransitionDialog : UserControl
    {
        public SmartwareTransitionDialog()
        {
            // Builds the control's elements from its XAML markup.
            InitializeComponent();
        }

        /// <summary>
        /// A plain auto-property that raises no change notification when set.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}

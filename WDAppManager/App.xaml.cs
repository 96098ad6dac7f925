using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using H.NotifyIcon;
using WDAppPlugin;

namespace WDAppManager
{
    /// <summary>
    /// The app manager's start: the user's first instance starts the plugins and shows their menu in
    /// the tray, their notifications and the command pipe; a later instance only hands its command
    /// line to the plugins and ends.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held for the life of the process, so the user's next instance finds it taken.
        /// </summary>
        private static readonly Mutex InstanceMutex;

        private PipeManager pipeManager;
        private TaskbarIcon trayIcon;
        private DispatcherTimer menuTimer;

        static App()
        {
            bool created;
            InstanceMutex = new Mutex(true, Regex.Replace("WDAppManager-" + WindowsIdentity.GetCurrent().User, @"\W|_", ""), out created);
            IsFirstInstance = created;
            CommandLineArguments = Environment.GetCommandLineArgs().Skip(1).ToList();
        }

        public static bool IsFirstInstance { get; private set; }

        /// <summary>
        /// The program's arguments, without the program itself.
        /// </summary>
        public static List<string> CommandLineArguments { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MVVM.ObservableObject.Dispatcher = this.Dispatcher;

            if (IsFirstInstance)
            {
                Model.Instance.InitializePlugins();
                Model.Instance.InitializeMenuPlugins();
                Model.Instance.InitializeNotificationPlugins();
                Model.Instance.RegisterWaitHandles();
            }
            Model.Instance.ProcessCommandLine();
            if (!IsFirstInstance)
            {
                this.Shutdown();
                return;
            }

            this.pipeManager = new PipeManager();
            this.pipeManager.Start();

            this.trayIcon = (TaskbarIcon)this.FindResource("TrayIcon");
            this.trayIcon.DataContext = Model.Instance.MenuViewModel;
            this.trayIcon.ForceCreate();
            // The menu is rebuilt in the same list, so its items are read again on each rebuild.
            Model.Instance.MenuViewModel.PropertyChanged += (sender, args) => this.trayIcon.ContextMenu.Items.Refresh();
            Model.Instance.NotificationViewModel.NotificationBalloonTipEvent += (sender, args) =>
                this.Dispatcher.BeginInvoke(new Action(() => this.trayIcon.ShowNotification(args.TipTitle, args.TipText)));
            this.menuTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Normal, (sender, args) => Model.Instance.MenuViewModel.CheckMenuChanged(), this.Dispatcher);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (IsFirstInstance)
            {
                this.menuTimer.Stop();
                this.pipeManager.Stop();
                this.trayIcon.Dispose();
                foreach (IAppPlugin plugin in Model.Instance.AppPlugins)
                {
                    plugin.Stop();
                }
            }
            base.OnExit(e);
        }
    }
}

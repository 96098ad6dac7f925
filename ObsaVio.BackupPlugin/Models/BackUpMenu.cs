/*
 * Builds and maintains a tray menu for a backup service. The menu has fixed entries plus a pool of
 * ten hidden plan sub-menus, which are lent to the plan IDs the service reports. A timer every
 * five seconds, and the service-ready event once, set a per-user named event. A thread-pool wait
 * on that event calls UpdateMenus, which re-queries the service under a named mutex, rewrites
 * visibility and text, then sets MenuChanged so the host reloads the items. Commands either launch
 * a settings executable with a command-line option or call the service to pause, resume or back
 * up, then signal a named settings-refresh event.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WDAppPlugin;
using WDMenu.Factories;
using WDMenu.Functions;
using MVVM;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using static ObsaVio.BackupPlugin.BackupClientServices;
using static ObsaVio.BackupPlugin.WDLog;
using System.Threading;
using System.Security.Principal;
using ObsaVio.BackupPlugin.Models;

namespace ObsaVio.BackupPlugin.Models
{
    public class BackUpMenu : IWDMenu, IPropertyBag, IDisposable
    {
        /// <summary>
        /// Auto-reset, so each Set releases UpdateMenuWait once; several Sets made before the
        /// callback runs collapse into a single refresh.
        /// </summary>
        private readonly EventWaitHandle UpdateMenu;
        /// <summary>
        /// Set after pause, resume and backup-now; nothing in this class waits on it, but being
        /// named per user it can be opened by another process.
        /// </summary>
        private readonly EventWaitHandle RefreshSettingsUI;
        /// <summary>
        /// Manual-reset, so once set it stays signaled and UpdateMenus' zero-timeout check keeps
        /// passing; until then every refresh is skipped.
        /// </summary>
        private readonly EventWaitHandle BackupServiceReady;
        /// <summary>
        /// Set to null in Dispose, which uses that as its already-disposed guard.
        /// </summary>
        private Timer UpdateTimer;
        /// <summary>
        /// Registered with executeOnlyOnce, so OnServiceReady fires a single time.
        /// </summary>
        private readonly RegisteredWaitHandle ServiceReadyWait;
        /// <summary>
        /// Registered as repeating, so every signal of UpdateMenu leads to one OnUpdateMenu call.
        /// </summary>
        private readonly RegisteredWaitHandle UpdateMenuWait;

        /// <summary>
        /// The command fields are filled lazily by their properties; the constructor reads those
        /// properties, so every command exists once construction ends.
        /// </summary>
        protected ICommand settingsCommand;

        protected ICommand restoreCommand;

        protected ICommand configureBackupCommand;

        protected ICommand viewHelpCommand;

        protected ICommand pauseCommand;

        protected ICommand resumeCommand;

        protected ICommand backupNowMenuCommand; // string: PlanID

        protected ICommand updatePluginCommand;

        public string AppName { get { return "WD Backup"; } }

        /// <summary>
        /// A Tag of null marks the slot as free in the pool, and UpdatePlanMenus later stores a
        /// plan ID there. The children's string Tags are the keys UpdatePlanMenus searches for.
        /// </summary>
        private IMenuOption CreatePlanMenu()
        {
            IMenuOption PlanMenu = new MenuStatus2("Plan", null)
            {
                IsVisible = false,
                IsEnabled = false,
                IsExpanded = false,
                Tag = null
            };

            PlanMenu.PropertyBag.Add("ShowChildrenInExpandedView", Boolean.TrueString);

            // The label prefix lives in the format string, so the refresh writes only the
            // timestamp into Text.
            PlanMenu.Children.Add(new MenuStringFormattedOption(String.Empty, LookupString("LAST_BACKUP_lbl") + ": {0}")
            {
                IsVisible = true,
                IsEnabled = false,
                Tag = "LAST_BACKUP_lbl"
            });

            PlanMenu.Children.Add(new MenuOption(LookupString("BACKUP_IN_PROGRESS_txt"))
            {
                IsVisible = true,
                IsEnabled = false,
                Tag = "BACKUP_IN_PROGRESS_txt"
            });

            PlanMenu.Children.Add(new MenuOption(LookupString("BACKUP_PROGRESS_SIZE_txt"))
            {
                IsVisible = true,
                IsEnabled = false,
                Tag = "BACKUP_PROGRESS_SIZE_txt"
            });

            // CommandParameter is not set here; the refresh stores the plan ID on it and clears it
            // when the plan disappears.
            PlanMenu.Children.Add(new MenuOption(LookupString("BACKUP_NOW_mnu"))
            {
                IsVisible = true,
                IsEnabled = true,
                Command = BackUpNowMenuCommand,
                Tag = "BACKUP_NOW_mnu"
            });
            
            return PlanMenu;
        }

        /// <summary>
        /// Every key is resolved against the same fixed resource set given as the second argument.
        /// </summary>
        private string LookupString(string key)
        {
            return LocaleMgr.Instance.LookupString(key, @"ZaldeLix");
        }

        /// <summary>
        /// Runs on a thread-pool thread; the timeout flag can be ignored because the wait was
        /// registered with an infinite (-1) timeout.
        /// </summary>
        private void OnUpdateMenu(Object state, Boolean timeout)
        {
            UpdateMenus();
        }

        /// <summary>
        /// Triggers the first refresh as soon as the service is ready instead of waiting for the
        /// next timer tick.
        /// </summary>
        private void OnServiceReady(Object state, Boolean timeout)
        {
            UpdateMenu.Set();
        }

        /// <summary>
        /// Each read of PlanIDs queries the service again, so the passes below each work from a
        /// fresh list.
        /// </summary>
        private void UpdatePlanMenus()
        {
            var CachedPlanIDs = new List<String>();
            // Only assigned plan menus pass the string test: free slots have a null Tag and
            // separators carry their plan menu object as Tag.
            foreach (var CachedPlanMenu in PlanMenus.OfType<IMenuOption>())
            {
                if (CachedPlanMenu.Tag is String)
                {
                    CachedPlanIDs.Add(CachedPlanMenu.Tag as String);
                }
            }
            // Example: menus hold A and B and the service now returns B and C; A's slot is freed
            // here, and C takes a free slot in the next loop.
            foreach (var planID in CachedPlanIDs.Except(PlanIDs))
            {
                var menu = PlanMenus.OfType<IMenuOption>().FirstOrDefault(y => Equals(planID, y.Tag));
                if (null != menu)
                {
                    menu.Tag = null;
                    menu.IsVisible = false;
                    foreach (var item in menu.Children.OfType<IMenuOption>().Where(x => null != x.Command))
                    {
                        item.CommandParameter = null;
                    }
                }
            }
            foreach (var planID in PlanIDs)
            {
                var planVisible = false;
                foreach (var menuItem in PlanMenus)
                {
                    if (menuItem is IMenuOption && (string)menuItem.Tag == planID)
                    {
                        planVisible = true;
                        break;
                    }
                }
                if (!planVisible)
                {
                    // The first free slot is taken. Its text is the raw plan ID until the pass
                    // below replaces it. If all ten slots are used, the extra plan gets no menu.
                    var menu = PlanMenus.OfType<IMenuStatus>().FirstOrDefault(x => null == x.Tag);
                    if (null != menu)
                    {
                        menu.Tag = planID;
                        menu.Text = planID;
                        menu.IsVisible = true;
                        menu.IsExpanded = true;
                    }
                }
            }

            
            // A service exception stops the update of the remaining plans for this tick and is
            // only logged; the separator pass after it still runs.
            try
            {
                bool IsJobSchedulePaused = BackupServerService.IsJobSchedulePaused();
                foreach (string planID in PlanIDs) {
                    string deviceName = string.Empty;
                    string deviceName2 = string.Empty;
                    string volumeDriveLetter = string.Empty;
                    DateTime? lastBackup = null;
                    bool isInProgress;

                    BackupServerService.GetBackupInfoByPlanID(planID, out deviceName, out deviceName2, out lastBackup,
                        out isInProgress);
                    BackupServerService.GetVolumeDriveLetterByPlanID(planID, out volumeDriveLetter);

                    bool InProgress = BackupServerService.IsInProgress(planID);
                    IMenuOption menu = PlanMenus.OfType<IMenuOption>().FirstOrDefault(x => Equals(planID, x.Tag));
                    if (null != menu) {
                        // Both device names are passed through the string lookup as keys before
                        // being joined with the drive letter.
                        menu.Text = string.Format("{0} {1} {2}", LookupString(deviceName), LookupString(deviceName2), volumeDriveLetter);
                        IMenuOption submenu = menu.Children.OfType<IMenuOption>().FirstOrDefault(x => Equals("LAST_BACKUP_lbl", x.Tag));
                        if (null != submenu)
                        {
                            // The last-backup row is hidden while a run is in progress and when no
                            // backup has been recorded.
                            submenu.IsVisible = lastBackup.HasValue && !InProgress;
                            if (lastBackup.HasValue) {
                                submenu.Text = lastBackup.Value.ToString();
                            }
                        }
                        long progress_completed;
                        long progress_total;
                        // Note the argument order: total comes before completed.
                        BackupServerService.GetDetailedProgress(planID, out progress_total, out progress_completed);
                        submenu = menu.Children.OfType<IMenuOption>().FirstOrDefault(x => Equals("BACKUP_IN_PROGRESS_txt", x.Tag));
                        if (null != submenu)
                        {
                            // This row and the size row never show together: with 0 bytes
                            // completed the generic in-progress text shows, and from the first
                            // byte the size row replaces it.
                            submenu.IsVisible = InProgress && progress_completed == 0;
                        }
                        submenu = menu.Children.OfType<IMenuOption>().FirstOrDefault(x => Equals("BACKUP_PROGRESS_SIZE_txt", x.Tag));
                        if (null != submenu)
                        {
                            string completed = BytesToString.TotalString((ulong)progress_completed, "#.##");
                            string total = BytesToString.TotalString((ulong)progress_total, "#.##");
                            // The localized format receives total as {0} and completed as {1};
                            // e.g. 10 GB total with 1.5 GB done fills them in that order.
                            submenu.Text = String.Format(LookupString("BACKUP_PROGRESS_SIZE_txt"), total, completed);
                            submenu.IsVisible = InProgress && 0 < progress_completed;
                        }
                        submenu = menu.Children.OfType<IMenuOption>().FirstOrDefault(x => Equals("BACKUP_NOW_mnu", x.Tag));
                        if (null != submenu)
                        {
                            // Backup-now is hidden during a run or while schedules are paused. The
                            // plan ID put on CommandParameter becomes the argument of
                            // BackUpNowMenuCommand.
                            submenu.IsVisible = !InProgress && !IsJobSchedulePaused;
                            submenu.CommandParameter = planID;
                        }
                    }


                }
            }
            catch (Exception e)
            {
                Logger.Log("Updating tray menu", "BackUpMenu", e);
            }

            // Each separator was created with its plan menu as Tag and follows that menu's
            // visibility, so free slots leave no stray separators.
            foreach (var sepMenu in PlanMenus.OfType<IMenuSeparator>())
            {
                var PlanMenu = sepMenu.Tag as IMenuItem;
                if (null != PlanMenu)
                {
                    sepMenu.IsVisible = PlanMenu.IsVisible;
                }
            }
        }

        private void UpdateMenus()
        {
            // The zero timeout makes this a non-blocking check, so a refresh before the service is
            // ready returns at once.
            if (BackupServiceReady.WaitOne(0))
            {
                WindowsIdentity id = WindowsIdentity.GetCurrent();
                // The name is per user: the SID is appended, then every non-word character and
                // underscore is removed, e.g. the hyphens of "S-1-5-…".
                string mutexName = Regex.Replace(String.Format(@"ZaldeLixMenuUpdate-{0}", id.User),                               @"\W|_", @"");
                id.Dispose();
            
                bool createdNew = false;
                // Requesting initial ownership means createdNew is true only when this call
                // created the mutex; if another instance already holds it, this refresh is skipped
                // rather than queued.
                using (Mutex eventMutex = new Mutex(true, mutexName, out createdNew))
                {
                    if (createdNew)
                    {
                        try
                        {
                            var planIDs = PlanIDs;
                            bool IsJobSchedulePaused = BackupServerService.IsJobSchedulePaused();
                            UpdatePlanMenus();
                            // Configure appears only with no plans. Pause appears when not paused
                            // and at least one plan exists, and Resume appears only while paused.
                            ConfigureBackUpMenu.IsVisible = (0 == planIDs.Count);
                            PauseMenu.IsVisible = !IsJobSchedulePaused && 0 < planIDs.Count;
                            ResumeMenu.IsVisible = IsJobSchedulePaused;
                            // The update entry changes only when availability flips. The service
                            // is told only on the hidden-to-visible change, so it hears once per
                            // appearance rather than on every five-second tick.
                            var wasUpdateVisible = SoftwareUpdateMenu.IsVisible;
                            if (wasUpdateVisible != SoftwareUpdate.IsUpdateAvailable)
                            {
                                SoftwareUpdateMenu.IsVisible = SoftwareUpdate.IsUpdateAvailable;
                                if (!wasUpdateVisible)
                                {
                                    //notify the service
                                    BackupServerService.SoftwareUpdateAvailable();
                                }
                            }

                            // Reached only when no exception occurred, so a failed refresh does
                            // not prompt the host to reload.
                            getNewTrayMenuEvent.Set();
                        }
                        catch (Exception e)
                        {
                            Logger.Log("Updating tray menu", "BackUpMenu", e);
                        }
                        // Only the creating call owns the mutex, which is why the release sits
                        // inside the createdNew branch.
                        eventMutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues the launch on the UI dispatcher and returns immediately; the same
        /// pattern is used by Restore, Configure and Help with their own options.
        /// </summary>
        public virtual ICommand SettingsCommand
        {
            get
            {
                if (settingsCommand == null)
                {
                    settingsCommand = new RelayCommand((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() => { OnSettings("-preferences"); }));
                    });
                }
                return settingsCommand;
            }
        }

        public virtual ICommand RestoreCommand
        {
            get
            {
                if (restoreCommand == null)
                {
                    restoreCommand = new RelayCommand((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() => { OnSettings("-restore"); }));
                    });
                }
                return restoreCommand;
            }
        }

        public virtual ICommand ConfigureBackupCommand
        {
            get
            {
                if (configureBackupCommand == null)
                {
                    configureBackupCommand = new RelayCommand((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() => { OnSettings("-configure"); }));
                    });
                }
                return configureBackupCommand;
            }
        }

        public virtual ICommand ViewHelpCommand
        {
            get
            {
                if (viewHelpCommand == null)
                {
                    viewHelpCommand = new RelayCommand((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() => { OnSettings("-help"); }));
                    });
                }
                return viewHelpCommand;
            }
        }

        /// <summary>
        /// Flips Pause and Resume at once so the menu reflects the change before the next timer
        /// refresh.
        /// </summary>
        private void PauseSchedules()
        {
            BackupServerService.PauseJobSchedule();
            PauseMenu.IsVisible = false;
            ResumeMenu.IsVisible = true;
            RefreshSettingsUI.Set();
        }
        
        /// <summary>
        /// Unlike the other commands this runs directly on the invoking thread. Confirmation is
        /// asked only while a backup is running, and a No answer leaves the schedule untouched.
        /// </summary>
        public virtual ICommand PauseCommand
        {
            get
            {
                if (pauseCommand == null)
                {
                    pauseCommand = new RelayCommand((param) =>
                    {
                        String text = LookupString(@"PAUSE_SCHEDULE_CONFIRM_txt");
                        String caption = LookupString(@"MENU_PAUSE");

                        if (BackupServerService.IsAnyBackupInProgress())
                        {
                            // confirm pause back up
                            if (MessageBoxResult.Yes == MessageBox.Show(text, caption, MessageBoxButton.YesNo))
                            {
                                PauseSchedules();
                            }
                        }
                        else
                        {
                            PauseSchedules();
                        }
                    });
                }
                return pauseCommand;
            }
        }

        public virtual ICommand ResumeCommand
        {
            get
            {
                if (resumeCommand == null)
                {
                    resumeCommand = new RelayCommand((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            BackupServerService.ResumeJobSchedule();
                            PauseMenu.IsVisible = true;
                            ResumeMenu.IsVisible = false;
                            RefreshSettingsUI.Set();
                        }));
                    });
                }
                return resumeCommand;
            }
        }

        public virtual ICommand BackUpNowMenuCommand
        {
            get
            {
                if (backupNowMenuCommand == null)
                {
                    // The typed parameter is the plan ID that the refresh stored on the backup-now
                    // item's CommandParameter.
                    backupNowMenuCommand = new RelayCommand<string>((param) =>
                    {
                        ObservableObject.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            BackupServerService.BackupNow(param);
                            RefreshSettingsUI.Set();
                        }));
                    });
                }
                return backupNowMenuCommand;
            }
        }

        public virtual ICommand UpdatePluginCommand
        {
            get
            {
                if (updatePluginCommand == null)
                {
                    // The parameter is ignored.
                    updatePluginCommand = new RelayCommand<string>((param) =>
                    {
                        OnUpdateSoftware();
                    });
                }
                return updatePluginCommand;
            }
        }

        private void OnUpdateSoftware()
        {
            // Clearing the flag first means the next refresh sees the flip and hides the update
            // entry.
            SoftwareUpdate.IsUpdateAvailable = false;

            var title = LocaleMgr.Instance.LookupString(@"MAIN_win",
                                                @"ZaldeLix");

            UpdateMgr.Instance.PresentUpdateDialog(title, SoftwareUpdate.SoftwareID,  SoftwareUpdate.ProductVersion);
        }
        
        /// <summary>
        /// Starts the settings executable from the App folder next to this assembly, passing the
        /// option as its argument. The Process object is disposed right after Start while the
        /// started program keeps running; failures are logged with this type and method name.
        /// </summary>
        private void OnSettings(string option)
        {
            try
            {
                var me = Assembly.GetExecutingAssembly();
                var pathName = Path.Combine(Path.GetDirectoryName(me.Location), @"App\");
                var procStart = new ProcessStartInfo(@"ZaldeLixSettings.exe", option);

                procStart.UseShellExecute = true;
                procStart.WorkingDirectory = pathName;
                
                var proc = new Process() { StartInfo = procStart };
                proc.Start();
                proc.Dispose();
            }
            catch (Exception ex)
            {
                var from = this.GetType().Name + @": " + MethodBase.GetCurrentMethod();
                Logger.LogError(ex.Message, from, ex);
            }
        }

        /// <summary>
        /// A new sequence is built on every read, but it yields the same cached item objects. The
        /// order is the twenty pool entries, then Configure, Restore, Pause, Resume, a fresh
        /// separator, the status separator, Settings, Update and Help.
        /// </summary>
        public IEnumerable<IMenuItem> MenuItems
        {
            get
            {
                var managementItems = Enumerable.Empty<IMenuItem>();
                var baseMenuItems = managementItems
                    .Concat(PlanMenus)
                    .Concat(new IMenuItem[]
                    {
                        ConfigureBackUpMenu,
                        RestoreMenu,
                        PauseMenu,
                        ResumeMenu,
                        new MenuSeparator()
                    });
                return baseMenuItems.Concat(new IMenuItem[]
                {
                    BackUpStatusSeparator,
                    SettingsMenu,
                    SoftwareUpdateMenu,
                    HelpMenu
                });
            }
        }

        /// <summary>
        /// Holds ten plan menus, each followed by its own separator.
        /// </summary>
        readonly List<IMenuItem> PlanMenus;

        readonly IMenuOption ConfigureBackUpMenu;

        readonly IMenuOption RestoreMenu;

        readonly IMenuOption PauseMenu;

        readonly IMenuOption ResumeMenu;

        readonly IMenuOption SettingsMenu;

        readonly IMenuOption SoftwareUpdateMenu;

        readonly IMenuOption HelpMenu;
        
        readonly IMenuItem BackUpStatusSeparator;

        /// <summary>
        /// Each read calls the service and returns a new list.
        /// </summary>
        List<string> PlanIDs
        {
            get
            {
                return BackupServerService.GetAllBackupPlanIDs().ToList();
            }
        }
        

        /// <summary>
        /// Opens the same preferences view as the Settings entry.
        /// </summary>
        public void DoDefaultAction()
        {
            OnSettings("-preferences");
        }

        public AutoResetEvent MenuChanged { get { return getNewTrayMenuEvent; } }
        public string LaunchCommandArgument { get { return "-launchbackupdefault"; } }
       

        /// <summary>
        /// Auto-reset, so each refresh signal is consumed by one wait on MenuChanged.
        /// </summary>
        private AutoResetEvent getNewTrayMenuEvent = new AutoResetEvent(false);

        private SoftwareUpdate softwareUpdate = new SoftwareUpdate();

        public BackUpMenu()
        {
            // The user's SID makes each named event per user; if a handle with that name already
            // exists, the constructor opens it instead of creating a new one.
            WindowsIdentity id = WindowsIdentity.GetCurrent();

            UpdateMenu = new EventWaitHandle(
                initialState: false,
                mode: EventResetMode.AutoReset,
                name: String.Format(@"ZaldeLix-menu-refresh-event{0}", id.User.ToString()));

            RefreshSettingsUI = new EventWaitHandle(
                initialState: false,
                mode: EventResetMode.AutoReset,
                name: String.Format(@"ZaldeLix-refresh-settings-ui-event-{0}", id.User.ToString()));

            BackupServiceReady = new EventWaitHandle(initialState: false, 
                mode: EventResetMode.ManualReset, 
                name: String.Format(@"BackupPlugin-{0}-Started", id.User.ToString()));
            // If another process already set the ready event, this callback fires right away.
            ServiceReadyWait = ThreadPool.RegisterWaitForSingleObject(BackupServiceReady, OnServiceReady, null, -1, true);
            UpdateMenuWait = ThreadPool.RegisterWaitForSingleObject(UpdateMenu, OnUpdateMenu, null, -1, false);
            this.PlanMenus = new List<IMenuItem>();
            // The pool size is fixed at ten, and each separator gets its plan menu as Tag so it
            // can mirror that menu's visibility.
            for (int i = 0; i < 10; i++) { var menu = CreatePlanMenu();PlanMenus.Add(menu); PlanMenus.Add(new MenuSeparator(){ IsVisible = false, Tag = menu }); }

            ConfigureBackUpMenu = new MenuOption(LookupString(@"MENU_CONFIGURE_BACK_UP"))
            {
                IsVisible = true,
                Command = ConfigureBackupCommand
            };

            RestoreMenu = new MenuOption(LookupString(@"MENU_RESTORE"))
            {
                IsVisible = true,
                Command = RestoreCommand
            };

            PauseMenu = new MenuOption(LookupString(@"MENU_PAUSE"))
            {
                IsVisible = false,
                Command = PauseCommand
            };

            ResumeMenu = new MenuOption(LookupString(@"MENU_RESUME"))
            {
                IsVisible = false,
                Command = ResumeCommand
            };

            SettingsMenu = new MenuOption(LookupString(@"MENU_PREFERENCES"))
            {
                Command = SettingsCommand
            };

            SoftwareUpdateMenu = new MenuOption(LookupString(@"MENU_UPDATE"))
            {
                IsVisible = SoftwareUpdate.IsUpdateAvailable,
                Command = UpdatePluginCommand
            };

            HelpMenu = new MenuOption(LookupString(@"MENU_LEARNINGCENTER"))
            {
                Command = ViewHelpCommand
            };

            BackUpStatusSeparator = new MenuSeparator()
            {
                IsVisible = false
            };

            // The callback only signals the event, so the refresh work runs in the UpdateMenuWait
            // callback. The first tick comes after five seconds, then every five seconds.
            this.UpdateTimer = new Timer(x => UpdateMenu.Set());
            this.UpdateTimer.Change(new TimeSpan(0, 0, 5), new TimeSpan(0, 0, 5));
        }

        public void Dispose()
        {
            // The null check makes a second Dispose call do nothing.
            if(null != UpdateTimer)
            {
                // Disposing the timer stops the periodic refresh signals; the wait registrations
                // end and the named events are closed after it.
                using (UpdateTimer)
                {
                }
                UpdateTimer = null;
                ServiceReadyWait.Unregister(null);
                UpdateMenuWait.Unregister(null);
                UpdateMenu.Close();
                RefreshSettingsUI.Close();
                BackupServiceReady.Close();
            }
        }

        public Dictionary<String, String> PropertyBag { get; protected set; }
    }
}

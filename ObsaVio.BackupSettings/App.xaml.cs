/*
 * Runs the settings application as a one-shot command-line dispatcher. OnStartup routes console
 * errors to the logger service, installs last-chance exception handlers, shows at most one window
 * flow chosen from the arguments, and calls Shutdown when that flow returns. Per-user named kernel
 * objects let a second launch find the first: a named mutex decides which process shows the
 * window, and the other launch sets a named auto-reset event so that the running instance's
 * thread-pool wait brings its window forward. A manual-reset shutdown event lets another process
 * close this one through ShutdownCallback. Services.Compose and LoadLocale run before any window
 * is built.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MVVM;
using Microsoft.Win32;
using System.Linq;
using ObsaVio.Backup.BackupServices;
using ObsaVio.BackupConfig;
using ObsaVio.BackupConfig.Models;
using ObsaVio.BackupConfig.ViewModels;
using ObsaVio.BackupSettings.Models;
using ObsaVio.BackupSettings.ViewModels;
using WDLocale;
using ObsaVio.Backup;
using ObsaVio.BackupSettings.Properties;
using WDTransport.Factories;
using System.IO.Compression;
using System.Windows.Controls;
using System.Collections.Generic;

namespace ObsaVio.BackupSettings
{
    public partial class App
    {
        /// <summary>
        /// Installed as Console.Error in OnStartup, so Console.Error.WriteLine calls in this class,
        /// including those in LoadLocale and the exception handlers, go to the logger service
        /// rather than a console.
        /// </summary>
        private ConsoleStreamErrorWriter _writerError;
        public static bool IsExecutingInRestore = false;

        /// <summary>
        /// Loads the embedded TMX resource first and then two TMX files by name. The first failure
        /// is written to Console.Error and skips the remaining loads, so startup continues with
        /// whatever strings were already added.
        /// </summary>
        private void LoadLocale()
        {
            try
            {
                LocaleMgr.AppName = "WDBackup";
                Assembly asm = GetType().Assembly;

                // GetManifestResourceStream returns null for a resource name that does not match,
                // and the StreamReader constructor then throws, which lands in the catch below.
                using (StreamReader instanceLocaleReader = new StreamReader(asm.GetManifestResourceStream("ObsaVio.BackupSettings.Locale.WDBackup.tmx")))
                {
                    LocaleMgr.AddLocaleFromXmlString(instanceLocaleReader.ReadToEnd(), null);
                }

                // Load the updated internal localization file
                LocaleMgr.LoadLocale("WDBackup", "WD Backup", "WDBackup.tmx");
                LocaleMgr.LoadLocale("WDUtilities", "WD Backup", "WDUtilities.tmx");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Runs on a background task started by OnStartup. Only when the plugin folder exists does
        /// it create a transport session from the credentials and plugin paths and dispose it at
        /// once. Every exception is swallowed, so the task never faults.
        /// </summary>
        private void InitTransportPlugins()
        {
            try
            {
                string pluginsPath = PluginManager.CredentialsService.TransportPluginsPath;
                if (Directory.Exists(pluginsPath))
                {
                    string credentialsPath = PluginManager.CredentialsService.CredentialsPath;
                    using (SessionFactory.GetSession2(null, credentialsPath, pluginsPath))
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called on a thread-pool thread each time a second launch sets the backup-tab event. It
        /// raises the window first, then marshals to the UI thread to set the Preferences view
        /// model to option 0. Both Invoke calls are synchronous, so the raise finishes before the
        /// tab changes.
        /// </summary>
        protected void BringToFrontBackupTabCallback(object state, bool timeOut)
        {
            BringToFrontCallback(state, timeOut);
            Dispatcher.Invoke((Action)(() =>
            {
                Window wnd = state as Window;
                if(wnd != null)
                {
                    Preferences viewModel = wnd.DataContext as Preferences;
                    if(viewModel != null)
                    {
                        viewModel.OptionIndex = 0;
                    }
                }
            }));
        }

        /// <summary>
        /// Same as the backup-tab callback but selects option 1, the index ShowPreferences also
        /// uses for -restore.
        /// </summary>
        protected void BringToFrontRestoreTabCallback(object state, bool timeOut)
        {
            BringToFrontCallback(state, timeOut);
            Dispatcher.Invoke((Action)(() =>
            {
                Window wnd = state as Window;
                if (wnd != null)
                {
                    Preferences viewModel = wnd.DataContext as Preferences;
                    if (viewModel != null)
                    {
                        viewModel.OptionIndex = 1;
                    }
                }
            }));
        }

        /// <summary>
        /// Builds MainWindow with a Preferences view model opened at index (0 for backup, 1 for
        /// restore). It keeps both tab events registered while the modal window is open and
        /// unregisters them in finally, so signals after the window closes no longer reach the
        /// callbacks.
        /// </summary>
        private void ShowPreferences(EventWaitHandle bringtofrontBackupTab, EventWaitHandle bringtofrontRestoreTab, int index = 0)
        {
            RegisteredWaitHandle backupTabRegisteredWaitHandle = null;
            RegisteredWaitHandle restoreTabRegisteredWaitHandle = null;
            try
            {
                PreferencesModel model = new PreferencesModel();

                // Overriding the default value 
                MainWindow = new MainWindow();

                Preferences viewModel = new Preferences(model, index);
                MainWindow.DataContext = viewModel;
             
                backupTabRegisteredWaitHandle =
                    ThreadPool.RegisterWaitForSingleObject(bringtofrontBackupTab,
                        BringToFrontBackupTabCallback,
                        MainWindow,
                        Timeout.Infinite, // we want the same background thread to wait for this even handle everytime, so we don't unregister the event
                        false);

                restoreTabRegisteredWaitHandle =
                        ThreadPool.RegisterWaitForSingleObject(bringtofrontRestoreTab,
                            BringToFrontRestoreTabCallback,
                            MainWindow,
                            Timeout.Infinite, // we want the same background thread to wait for this even handle everytime, so we don't unregister the event
                            false);
                // ShowDialog blocks this startup thread in a nested message loop until the window
                // closes, so the finally block runs only after close.
                MainWindow.ShowDialog();
            }
            finally
            {
                if (backupTabRegisteredWaitHandle != null)
                {
                    backupTabRegisteredWaitHandle.Unregister(null);
                }

                if(restoreTabRegisteredWaitHandle != null)
                {
                    restoreTabRegisteredWaitHandle.Unregister(null);
                }
            }
        }

        /// <summary>
        /// Hosts CreateBackupPlanViewModel in a centred, fixed-size ModelWindow. isBackup is false
        /// only on the guest-restore path that has no config argument. The view model ends the
        /// dialog through three delegates: the true and false delegates set DialogResult, which
        /// closes a modal window, and the null delegate closes it without a result.
        /// </summary>
        private void ShowDeviceConfiguration(EventWaitHandle bringtofront, bool isBackup = true)
        {
            RegisteredWaitHandle registeredWaitHandle = null;
            try
            {
                ConfigModel model = new ConfigModel();
                CreateBackupPlanViewModel viewModel = new CreateBackupPlanViewModel(model, isBackup);

                Window dialog = new ModelWindow()
                                {
                                    DataContext = viewModel,
                                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                    ResizeMode = ResizeMode.NoResize
                                };

                viewModel.DialogResultTrueAction = () => { dialog.DialogResult = true; };
                viewModel.DialogResultFalseAction = () => { dialog.DialogResult = false; };
                viewModel.DialogResultNullAction = () => { dialog.Close(); };

                // Uses the plain bring-to-front callback because this dialog has no tab to switch.
                registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(bringtofront,
                    BringToFrontCallback,
                    dialog,
                    Timeout.Infinite,
                    false);

                dialog.ShowDialog();
            }
            finally
            {
                if (registeredWaitHandle != null)
                {
                    registeredWaitHandle.Unregister(null);
                }
            }
        }

        /// <summary>
        /// The whole application lifetime runs inside this method. Each argument branch shows its
        /// windows modally and returns, and the outer finally always calls Shutdown. A launch that
        /// only signalled another instance therefore exits at once.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Not awaited. Exceptions are caught inside InitTransportPlugins, so this task never
            // reaches the UnobservedTaskException handler.
            Task.Factory.StartNew(InitTransportPlugins);

            // Set before base.OnStartup and before the handlers are attached, so all later
            // Console.Error output goes to the logger.
            _writerError = new ConsoleStreamErrorWriter();
            Console.SetError(_writerError);

            base.OnStartup(e);

            ObservableObject.Dispatcher = Dispatcher.CurrentDispatcher;

            // global catch for all other exceptions that are not handled above.. don't allow apps to crash..
            AppDomain.CurrentDomain.UnhandledException += (sender, eventArgs) =>
            {
                // The inner try/catch keeps a failure while logging from throwing again inside the
                // handler.
                try
                {
                    Exception lastException = (Exception)eventArgs.ExceptionObject;

                    Console.Error.WriteLine(lastException.ToString());
                    if (Services.LoggerService != null)
                    {
                        Services.LoggerService.LogError(lastException.ToString());
                    }
                }
                catch { }
            };

            TaskScheduler.UnobservedTaskException += (sender, eventArgs) =>
            {
                // Marking the exception observed, and returning true for each inner exception in
                // Handle, means Handle rethrows nothing.
                eventArgs.SetObserved();
                try
                {
                    eventArgs.Exception.Handle(ex =>
                    {
                        try
                        {
                            Console.Error.WriteLine(ex.ToString());
                            if (Services.LoggerService != null)
                            {
                                Services.LoggerService.LogError(ex.ToString());
                            }
                        }
                        catch { }
                        return true;
                    });
                }
                catch { }
            };

            try
            {
                WindowsIdentity id = WindowsIdentity.GetCurrent();

                // Removing non-word characters and underscores turns, for example,
                // "wdbackup-shutdown-S-1-5-21-1-2-3-1001" into "wdbackupshutdownS15211231001".
                // This gives each Windows user a distinct object name.
                string shutdownEventName = Regex.Replace(string.Format("wdbackup-shutdown-{0}", id.User.ToString()), @"\W|_", "");
                EventWaitHandle shutdown = new EventWaitHandle(false, EventResetMode.ManualReset, shutdownEventName);
                // Opening the named event may return an existing one that is already signalled.
                // Reset clears it, so only a Set made after this point triggers ShutdownCallback.
                shutdown.Reset();

                RegisteredWaitHandle registeredShutdownWaitHandle = null;
                // executeOnlyOnce is true, so a single signal produces a single shutdown.
                registeredShutdownWaitHandle = ThreadPool.RegisterWaitForSingleObject(shutdown,
                    ShutdownCallback,
                    this,
                    Timeout.Infinite,
                    true);

                try
                {
                    Services.Compose();
                    LoadLocale();

                    // No arguments behaves like -preferences. Branches are tested in order, so
                    // arguments holding both -preferences and -configure take this first branch.
                    if ((e.Args.Length == 0) ||
                        e.Args.Contains("-preferences", StringComparer.InvariantCultureIgnoreCase) ||
                        e.Args.Contains("-restore", StringComparer.InvariantCultureIgnoreCase))
                    {
                        string preferencesMutexName = Regex.Replace(string.Format("wdbackup-preferences-{0}", id.User.ToString()), @"\W|_", "");
                        string bringtofrontBackupTabEvent = Regex.Replace(string.Format("wdbackup-preferences-bringtofront-{0}", id.User.ToString()), @"\W|_", "");
                        string bringtofrontRestoreTabEvent = Regex.Replace(string.Format("wdbackup-preferences-restore-{0}", id.User.ToString()), @"\W|_", "");
                        bool isNewInstance = false;
                        // With initiallyOwned true, isNewInstance reports whether this call
                        // created the mutex. Only the creator shows the window; later launches set
                        // an event and fall through to Shutdown. The using block keeps the mutex
                        // until the window has closed.
                        using (Mutex mutex = new Mutex(true, preferencesMutexName, out isNewInstance))
                        {
                            // Both events are opened before the branch. The owner then has handles
                            // to wait on, and a second launch opens the same named objects to set
                            // them.
                            EventWaitHandle bringtofrontBackupTab = new EventWaitHandle(false, EventResetMode.AutoReset, bringtofrontBackupTabEvent);
                            EventWaitHandle bringtofrontRestoreTab = new EventWaitHandle(false, EventResetMode.AutoReset, bringtofrontRestoreTabEvent);

                            if (isNewInstance)
                            {
                                ShowPreferences(bringtofrontBackupTab, bringtofrontRestoreTab, e.Args.Contains("-restore", StringComparer.InvariantCultureIgnoreCase) ? 1 : 0);
                            }
                            else
                            {
                                // A second launch picks which event to set, so the running window
                                // switches to the tab this launch asked for.
                                if (e.Args.Contains("-restore", StringComparer.InvariantCultureIgnoreCase))
                                {
                                    bringtofrontRestoreTab.Set();
                                }
                                else
                                {
                                    bringtofrontBackupTab.Set();
                                }
                            }
                        }
                    }
                    else if (e.Args.Contains("-configure", StringComparer.InvariantCultureIgnoreCase))
                    {
                        string deviceConfigMutexName = Regex.Replace(string.Format("wdbackup-configure-{0}", id.User.ToString()), @"\W|_", "");
                        string bringtofrontDeviceConfigEvent = Regex.Replace(string.Format("wdbackup-configure-bringtofront-{0}", id.User.ToString()), @"\W|_", "");
                        bool isShowDeviceConfig = false;
                        // Same single-instance scheme as preferences, with its own mutex and event
                        // names, so a configure window and a preferences window can be open
                        // together.
                        using (Mutex mutex = new Mutex(true, deviceConfigMutexName, out isShowDeviceConfig))
                        {
                            EventWaitHandle bringtofront = new EventWaitHandle(false, EventResetMode.AutoReset, bringtofrontDeviceConfigEvent);
                            if (isShowDeviceConfig)
                            {
                                ShowDeviceConfiguration(bringtofront);
                            }
                            else
                            {
                                bringtofront.Set();
                            }
                        }
                    }
                    else if (e.Args.Contains("-help",StringComparer.InvariantCultureIgnoreCase))
                    {
                        // Opens the learning center page, then the outer finally shuts the app
                        // down.
                        OnViewOnlineLearningCenter();
                    }
                    else if (e.Args.Any(x => x.StartsWith("-guestrestore", StringComparison.CurrentCultureIgnoreCase)))
                    {
                        // The config is the first argument that does not start with the prefix.
                        // For example, "-guestrestore plan.cfg" gives "plan.cfg", and
                        // "-guestrestore" alone gives null.
                        string config = e.Args.FirstOrDefault(x => !x.StartsWith("-guestrestore", StringComparison.CurrentCultureIgnoreCase));
                        if (!string.IsNullOrEmpty(config))
                        {
                            // dialogResult carries the outcome between steps: only true goes on to
                            // the restore window, and null or false stops.
                            bool? dialogResult = null;
                            string bringtofrontGuestRestoreEvent = Regex.Replace(string.Format("wdbackup-guestrestore-{0}", id.User.ToString()), @"\W|_", "");
                            EventWaitHandle bringtofront = new EventWaitHandle(false, EventResetMode.AutoReset, bringtofrontGuestRestoreEvent);
                            bringtofront.Set();

                            // Loaded before the try, so if Load throws, Remove is never called and
                            // the outer catch logs the error.
                            IBackupPlan plan = BackupPlanService.Load(config);
                            
                            try
                            {
                                MainWindow = new MainWindow();

                                // Branches on the number of backups found: none shows an error and
                                // stops, one is used directly, and more than one lets the user
                                // choose.
                                var backupMetadata = ObsaVio.BackupConfig.PluginManager.CredentialsService.ListMetadata(plan.Target.RootStore);
                                if (backupMetadata.Count() == 0)
                                {
                                    string msg = LocaleMgr.Instance.LookupString("ERROR_MSG_NO_BACKUP_FOUND_txt");
                                    // The looked-up Name has the looked-up Name2 appended when
                                    // Name is non-empty. For example, "Drive" and "A" give "Drive
                                    // A" in the error text.
                                    string name = LocaleMgr.Instance.LookupString(plan.Target.DeviceInfo.Name);
                                    if(!string.IsNullOrEmpty(plan.Target.DeviceInfo.Name))
                                    {
                                        name = string.Join(" ", name, LocaleMgr.Instance.LookupString(plan.Target.DeviceInfo.Name2));
                                    }
                                    Services.DialogService.ShowError(string.Format(msg, name));
                                    dialogResult = null;
                                }
                                else if(backupMetadata.Count() == 1)
                                {
                                    IBackupMetadata result = backupMetadata.First();
                                    plan.Target.Path = result.BackupStoreLocation;
                                    dialogResult = true;
                                }
                                else
                                {
                                    // OnExplicitShutdown stops the close of this selection window
                                    // from ending the application, so the restore window can still
                                    // be shown. The outer finally's Shutdown ends it.
                                    ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
                                    GuestRestoreViewModel viewModel = new GuestRestoreViewModel(backupMetadata);
                                    MainWindow.DataContext = viewModel;
                                    MainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                    MainWindow.ResizeMode = ResizeMode.NoResize;
                                    viewModel.DialogResultTrueAction = () => { MainWindow.DialogResult = true; };
                                    viewModel.DialogResultFalseAction = () => { MainWindow.DialogResult = false; };
                                    viewModel.DialogResultNullAction = () => { MainWindow.Close(); };
                                    dialogResult = MainWindow.ShowDialog();
                                    if(dialogResult.HasValue && dialogResult.Value)
                                    {
                                        if(viewModel.SelectedBackup != null)
                                        {
                                            plan.Target.Path = viewModel.SelectedBackup.BackupStoreLocation;
                                        }
                                        else
                                        {
                                            // A confirmed dialog with nothing selected is treated
                                            // as cancelled.
                                            dialogResult = null;
                                        }
                                    }
                                }

                                if (dialogResult.HasValue && dialogResult.Value)
                                {
                                    // A fresh MainWindow is needed because a WPF window that has
                                    // been closed cannot be shown again.
                                    MainWindow = new MainWindow();
                                    // The plan is saved with the chosen Target.Path before the
                                    // restore model is built from it.
                                    BackupPlanService.Save(plan);
                                    IModel model = new GuestRestoreModel(plan);
                                    GuestRestorePreferences viewModel = new GuestRestorePreferences(model);
                                    MainWindow.DataContext = viewModel;
                                    MainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                    MainWindow.ResizeMode = ResizeMode.NoResize;
                                    dialogResult = MainWindow.ShowDialog();
                                }
                            }
                            finally
                            {
                                // Runs whether the restore flow finished, was cancelled or threw,
                                // so the plan loaded for this session is always removed.
                                BackupPlanService.Remove(plan);
                            }

                        }
                        else
                        {
                            // Without a config argument, this opens the configure dialog in
                            // restore mode. It reuses the configure bring-to-front event name but
                            // does not take the configure mutex.
                            string bringtofrontDeviceConfigEvent = Regex.Replace(string.Format("wdbackup-configure-bringtofront-{0}", id.User.ToString()), @"\W|_", "");
                            EventWaitHandle bringtofront = new EventWaitHandle(false, EventResetMode.AutoReset, bringtofrontDeviceConfigEvent);
                            ShowDeviceConfiguration(bringtofront, false);
                        }
                    }
                }
                finally
                {
                    // Unregistered once the chosen flow ends, so a later shutdown signal no longer
                    // calls ShutdownCallback.
                    if (registeredShutdownWaitHandle != null)
                    {
                        registeredShutdownWaitHandle.Unregister(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from any branch are logged when a logger exists, and the message is also
                // written to standard output, not to Console.Error.
                if (Services.LoggerService != null)
                {
                    Services.LoggerService.LogError(ex.ToString());
                }

                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Always ends the application, including after a branch that only signalled
                // another instance or failed.
                Shutdown();
            }
        }

        /// <summary>
        /// Prefers the page in the culture-specific common locale folder and falls back to
        /// LocaleDir. Process.Start hands the path to the shell, and any failure is ignored.
        /// </summary>
        private void OnViewOnlineLearningCenter()
        {
            string helpFile = Path.Combine(LocaleMgr.CommonLocaleFolder, "WD Backup", LocaleMgr.Instance.CultureFolder, "WDBackupLearningCenter.html");
            if (!File.Exists(helpFile))
            {
                helpFile = Path.Combine(LocaleMgr.Instance.LocaleDir, "WDBackupLearningCenter.html");
            }

            try
            {
                System.Diagnostics.Process.Start(helpFile);
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Restores the window from minimized, then sets Topmost on and off to lift it above other
        /// windows without leaving it pinned; finally resets Topmost even if setting it throws.
        /// Activate then gives the window focus.
        /// </summary>
        protected void BringToFrontCallback(object state, bool timeOut)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                Window wnd = state as Window;
                if (wnd != null)
                {
                    wnd.WindowState = WindowState.Normal;
                    try
                    {
                        wnd.Topmost = true;
                    }
                    finally
                    {
                        wnd.Topmost = false;
                    }
                    wnd.Activate();
                }
            }));
        }

        /// <summary>
        /// Runs on a thread-pool thread, so Shutdown is marshalled to the UI thread that owns the
        /// Application.
        /// </summary>
        protected void ShutdownCallback(object state, bool timeOut)
        {
            Dispatcher.Invoke((Action)(() =>
            {
                Shutdown();
            }));
        }

        /// <summary>
        /// Only WriteLine(string) is overridden. Write overloads end in the base Write(char), which
        /// does nothing, so only whole lines reach the logger.
        /// </summary>
        private class ConsoleStreamErrorWriter : TextWriter
        {
            public override void WriteLine(string value)
            {
                Services.LoggerService.LogError(value);
            }

            /// <summary>
            /// TextWriter declares Encoding abstract, so a subclass must supply it.
            /// </summary>
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}

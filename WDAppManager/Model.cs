/*
 * Holds the single application model. When first accessed, it finds plugins in a Plugins folder
 * and that folder's direct subfolders through MEF composition, then starts, wires and routes work
 * to them. Command line arguments and external messages are matched to menu or notify plugins by
 * name, and external busy commands keep a counter per id from which IsBusy is derived. Two named
 * system events let other processes ask this one to exit or to rerun the default menu action.
 * Their callbacks run on thread-pool threads and marshal to the UI dispatcher where one is set.
 * InitializeMenuPlugins has to run before the exit callback, the notifications window or the
 * notification view model read MenuViewModel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WDAppPlugin;
using WDLog;
using WDMenu.Factories;
using WDNotify.Factories;

namespace WDAppManager
{
    internal class Model
    {
        /// <summary>
        /// Computes the plugins folder once, as a Plugins directory beside the executing assembly,
        /// and caches it in a static field; an empty cache means it is not yet computed.
        /// </summary>
        internal class BasePath
        {
            static string _pluginsPath = string.Empty;

            public static string PluginsPath
            {
                get
                {
                    if (string.IsNullOrEmpty(_pluginsPath))
                    {
                        Assembly executingAssembly = Assembly.GetExecutingAssembly();
                        _pluginsPath = Path.Combine(Path.GetDirectoryName(executingAssembly.Location), "Plugins");
                    }
                    return _pluginsPath;
                }
            }
        }
        /// <summary>
        /// Lowercase command names. The second external parameter is lowercased before it is
        /// matched against them, so callers may send any casing; for example "ResetBusy" matches
        /// resetbusy.
        /// </summary>
        internal const string AppManagerExternalCommand_ShowNotificationsWindow = "shownotificationswindow";
        internal const string AppManagerExternalCommand_ResetBusy = "resetbusy";
        internal const string AppManagerExternalCommand_IncrementBusy = "incrementbusy";
        internal const string AppManagerExternalCommand_DecrementBusy = "decrementbusy";

        /// <summary>
        /// Busy counter per caller id. Values are kept at zero or above, and IsBusy is true while
        /// any id is above zero.
        /// </summary>
        readonly ConcurrentDictionary<string, int> BusyMap = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Compose fills this with exports published under the "AppPlugin" contract name and the
        /// IAppPlugin type. Recomposition is off, so the list is set once.
        /// </summary>
        [ImportMany("AppPlugin", typeof(IAppPlugin), AllowRecomposition = false)]
        public IEnumerable<IAppPlugin> AppPlugins { get; private set; }
        /// <summary>
        /// Unlike AppPlugins, these two lists are not preset, so they stay null when the plugins
        /// folder is missing or composition fails. ProcessCommandLine and OnDoDefaultActions check
        /// for null.
        /// </summary>
        [ImportMany(typeof(IWDMenu), AllowRecomposition = false)]
        public IEnumerable<IWDMenu> AppMenusPlugins { get; private set; }
        [ImportMany(typeof(IWDNotify), AllowRecomposition = false)]
        public IEnumerable<IWDNotify> AppNotifyPlugins { get; private set; }
        private CompositionContainer _container;
        /// <summary>
        /// Named system events, shared with other processes by name. One asks this instance to
        /// rerun its default menu action, the other asks it to exit.
        /// </summary>
        internal EventWaitHandle RelaunchWDAppManager/*WDAppManager-RELAUNCH-EVENT-B5B6B585-FFCF-4E78-8083-5C53B7A461EF*/;
        internal EventWaitHandle ExitEvent/*WDAppManager-EXIT-EVENT-BE44F380-7CD0-403A-9CFD-967D30F366C1*/;


        #region Singleton const resources
        /// <summary>
        /// The static initializer creates the instance on first use of Model, so plugin composition
        /// in the constructor runs then, on whichever thread first touches Model.
        /// </summary>
        static Model _instance = new Model();
        public static Model Instance { get { return _instance; } }
        #endregion Singleton const resources

        private Model()
        {

            // Preset to empty so AppPlugins stays non-null if Compose finds no plugins folder or
            // throws before composing.
            AppPlugins = Enumerable.Empty<IAppPlugin>();
            Compose();

            // Both events are auto-reset, so each signal releases one wait and then clears itself.
            // Because a name is given, the constructor opens the event if another process already
            // created it.
            ExitEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "WDAppManager-EXIT-EVENT-BE44F380-7CD0-403A-9CFD-967D30F366C1");
            // Clears any signal left on an exit event that already existed, so registering the
            // wait does not trigger an exit at once.
            ExitEvent.Reset();
            RelaunchWDAppManager = new EventWaitHandle(false, EventResetMode.AutoReset, "WDAppManager-RELAUNCH-EVENT-B5B6B585-FFCF-4E78-8083-5C53B7A461EF");
        }
        public void RegisterWaitHandles()
        {
            // A timeout of -1 waits without limit. The exit wait fires once; the relaunch wait
            // stays registered, so each signal runs RelaunchCallback again on a thread-pool
            // thread.
            ThreadPool.RegisterWaitForSingleObject(ExitEvent, new WaitOrTimerCallback(ExitCallback), null, -1, true);
            ThreadPool.RegisterWaitForSingleObject(RelaunchWDAppManager, new WaitOrTimerCallback(RelaunchCallback), null, -1, false);

        }
        /// <summary>
        /// Must run before anything reads MenuViewModel, including the exit callback, the
        /// notifications window and notification count updates.
        /// </summary>
        public void InitializeMenuPlugins()
        {

            _menuViewModel = new MenuViewModel();
        }
        public void InitializeNotificationPlugins()
        {
            _notificationViewModel = new NotificationViewModel();
        }
        /// <summary>
        /// Starts each imported plugin. An exception from one plugin is logged and the loop goes on
        /// to the next; the outer handler catches failures of the enumeration itself.
        /// </summary>
        public void InitializePlugins()
        {

            try
            {
                foreach (IAppPlugin plugin in AppPlugins)
                {
                    // Start all plugins.
                    try
                    {

                        plugin.Start();
                    }
                    catch (Exception ex)
                    {
                        Log.Logger.LogError(ex.ToString(), "WDAppManager.Model.InitializePlugins - plugin.Start()");
                    }

                }

            }
            catch (Exception ex)
            {
                Log.Logger.LogError(ex.ToString(), "WDAppManager.Model.InitializePlugins");
            }

        }
        /// <summary>
        /// Runs the default action of menu plugins named on the command line. A second instance
        /// with no arguments returns at once. Otherwise each argument is matched exactly, case
        /// included, to the first menu whose LaunchCommandArgument equals it.
        /// </summary>
        public void ProcessCommandLine()
        {
            try
            {
                if (AppMenusPlugins == null)
                    return;
                var menus = AppMenusPlugins.OfType<IWDMenu>();
                if (menus == null)
                    return;
                if (!App.IsFirstInstance && App.CommandLineArguments.Count() == 0)
                    return;

                for (int i = 0; i < App.CommandLineArguments.Count; i++)
                {
                    var commandLineArg = App.CommandLineArguments[i];
                    // A handler per argument, so one failing argument does not stop the ones after
                    // it.
                    try
                    {
                        Log.Logger.Log("Command line argument: " + commandLineArg, "WDAppManager.Model.ProcessCommandLine");
                        var menu = menus.FirstOrDefault(x => string.Equals(commandLineArg, x.LaunchCommandArgument));
                        if (menu != null)
                        {
                            try
                            {
                                Log.Logger.Log(String.Format("Performing default action for {0} {1}", menu.AppName, commandLineArg), "");
                                menu.DoDefaultAction();
                            }
                            catch (Exception ex)
                            {
                                Log.Logger.LogError("Threw exception in calling menu.DoDefaultAction()", "WDAppManager.Model.ProcessCommandLine", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Logger.LogError("Threw exception in foreach of commandLineArgs", "WDAppManager.Model.ProcessCommandLine", ex);
                    }
                };
            }
            catch (Exception ex)
            {
                Log.Logger.LogError("Threw exception", "WDAppManager.Model.ProcessCommandLine", ex);
            }

        }
        /// <summary>
        /// Example: IncrementBusy("a") twice gives a=2, and DecrementBusy("a") then gives 1, so
        /// IsBusy stays true. ResetBusy("a") gives 0, and IsBusy is false unless another id is
        /// above zero.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return BusyMap.Any(x => x.Value > 0);
            }
        }
        private void ResetBusy(string id)
        {
            BusyMap.AddOrUpdate(id, 0, (key, oldValue) => { return 0; });
        }
        private void IncrementBusy(string id)
        {
            BusyMap.AddOrUpdate(id, 1, (key, oldValue) => { return oldValue + 1; });
        }
        private void DecrementBusy(string id)
        {
            // A decrement on an unknown id adds it at 0, and Math.Max keeps an existing count from
            // going below 0.
            BusyMap.AddOrUpdate(id, 0, (key, oldValue) => { return Math.Max(0, oldValue - 1); });
        }
        private delegate void SimpleDelegate();
        /// <summary>
        /// Queues the window at Send priority on the application dispatcher and returns without
        /// waiting. MenuViewModel is read only when the queued call runs.
        /// </summary>
        private void ShowNotificationsWindow()
        {
            SimpleDelegate action = delegate
            {
                MenuViewModel.ViewNotifications();
            };
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, action);
        }
        /// <summary>
        /// If the first parameter equals the AppName setting, ignoring case, the message is a
        /// command for this manager; any other first parameter sends the whole array to the notify
        /// plugin with that AppName. Example: {appName, "IncrementBusy", "sync"} lowercases to
        /// incrementbusy and raises the "sync" count from 0 to 1. Unknown commands and unmatched
        /// names are ignored, and exceptions are logged.
        /// </summary>
        public void RouteExternalNotification(string[] parameters)
        {

            try
            {
                if (parameters.Length > 0)
                {
                    var appName = AppSettings.GetAppSetting("AppName");
                    if (string.Compare(parameters[0], appName, true) == 0)
                    {
                        if (parameters.Length > 1)
                        {
                            switch (parameters[1].ToLowerInvariant())
                            {
                                case AppManagerExternalCommand_ShowNotificationsWindow:
                                    ShowNotificationsWindow();
                                    break;
                                case AppManagerExternalCommand_ResetBusy:
                                    ResetBusy(parameters[2]);
                                    break;
                                case AppManagerExternalCommand_IncrementBusy:
                                    IncrementBusy(parameters[2]);
                                    break;
                                case AppManagerExternalCommand_DecrementBusy:
                                    DecrementBusy(parameters[2]);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        IWDNotify plugin = Model.Instance.AppNotifyPlugins.FirstOrDefault(pi => string.Compare(parameters[0], pi.AppName, true) == 0);
                        if (plugin != null)
                        {

                            // The plugin call is queued on the application dispatcher, so it runs
                            // on the UI thread after this method returns.
                            SimpleDelegate action = delegate
                            {
                                plugin.ExternalNotification(parameters);
                            };
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, action);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                var MethodName = this.GetType().Name + ": " + MethodBase.GetCurrentMethod();
                Log.Logger.LogError(ex.Message, MethodName, ex);
            }
        }

        /// <summary>
        /// Builds one aggregate catalog of the plugins folder and each of its direct subfolders
        /// (not deeper levels), then fills the ImportMany lists through ComposeParts. Returns false
        /// after logging an exception, and true otherwise, including when the folder does not
        /// exist.
        /// </summary>
        private bool Compose()
        {
            try
            {
                Log.Logger.Log("Composing plugins", "WDAppManager.Model.Compose");

                // Configure to search in our folder
                //
                if (Directory.Exists(BasePath.PluginsPath))
                {
                    var catalog = new DirectoryCatalog(BasePath.PluginsPath);
                    var all = new AggregateCatalog(new[] { catalog });
                    var subfolders = Directory.GetDirectories(BasePath.PluginsPath);
                    foreach (var folder in subfolders)
                    {
                        all.Catalogs.Add(new DirectoryCatalog(folder));
                        // Adds the subfolder to the probing path so assemblies that plugins there
                        // depend on can be loaded.
                        AppDomain.CurrentDomain.AppendPrivatePath(folder);
                    }
                    Log.Logger.Log("Plugins search path=" + BasePath.PluginsPath, "WDAppManager.Model.Compose");
                    _container = new CompositionContainer(all);
                    _container.ComposeParts(this);
                    Log.Logger.Log("Number of plugins found=" + AppPlugins.Count().ToString(), "WDAppManager.Model.Compose");
                }

            }
            catch (Exception ex)
            {
                Log.Logger.LogError("Threw exception", "WDAppManager.Model.Compose", ex);
                return false;
            }
            return true;
        }

        private MenuViewModel _menuViewModel;
        public MenuViewModel MenuViewModel
        {
            get
            {
                return _menuViewModel;
            }
        }
        private NotificationViewModel _notificationViewModel;
        public NotificationViewModel NotificationViewModel
        {
            get
            {
                return _notificationViewModel;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the exit event is signalled, and needs
        /// InitializeMenuPlugins to have run.
        /// </summary>
        private void ExitCallback(object state, bool timeOut)
        {
            _menuViewModel.Exit();
        }


        /// <summary>
        /// Runs on a thread-pool thread for each relaunch signal.
        /// </summary>
        private void RelaunchCallback(object state, bool timeOut)
        {
            DoDefaultActions();
        }

        /// <summary>
        /// Only the first imported menu plugin gets its default action; exceptions are logged.
        /// </summary>
        private void OnDoDefaultActions()
        {
            try
            {
                if (AppMenusPlugins == null)
                    return;
                var menu = AppMenusPlugins.FirstOrDefault();
                if (menu != null)
                    menu.DoDefaultAction();
            }
            catch (Exception ex)
            {
                Log.Logger.LogError(ex.ToString(), "WDAppManager.Model.OnDoDefaultActions");
            }
        }

        /// <summary>
        /// Marshals the default action onto the dispatcher held by ObservableObject when one is
        /// set; otherwise the action runs on the calling thread.
        /// </summary>
        private void DoDefaultActions()
        {
            if (MVVM.ObservableObject.Dispatcher != null)
            {
                MVVM.ObservableObject.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnDoDefaultActions();
                }));
            }
            else
            {
                // If there is some reason that the MenuViewModel hasn't been initialized then 
                //We can still call the Default Action.
                //
                OnDoDefaultActions();
            }

        }

        /// <summary>
        /// Plain flag; the setter only stores the value, and Exit does not change it.
        /// </summary>
        protected bool _exited = false;
        public bool Exited
        {
            get { return _exited; }
            set
            {
                _exited = value;
            }
        }
        /// <summary>
        /// Queues Shutdown(0) on the ObservableObject dispatcher when there is one, or calls it
        /// directly; any exception is discarded.
        /// </summary>
        public void Exit()
        {

            Log.Logger.LogDebug("Exit trace", "Model.Exit");
            try
            {
                if (MVVM.ObservableObject.Dispatcher != null)
                {
                    MVVM.ObservableObject.Dispatcher.BeginInvoke(new Action(() => { Application.Current.Shutdown(0); }), null);
                }
                else
                {
                    Application.Current.Shutdown(0);
                }

            }
            catch { }
        }

    }
}

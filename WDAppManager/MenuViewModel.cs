/*
 * Builds and holds the tray menu: one plugin's items directly, or one submenu per plugin when
 * there are several, sorted by AppName, followed by a separator and the fixed notification and
 * quit entries. CheckMenuChanged polls each plugin's MenuChanged wait handle and rebuilds when any
 * is signalled; SetupMenu refills the shared _menu list and raises a change for Menu. The
 * notification entry stays hidden until NotificationCount is set above zero, and quitting runs
 * Model.Instance.Exit on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using System.Windows.Input;

using MVVM;

namespace WDAppManager
{
    using WDMenu.Factories;
    using WDMenu.Functions;

    class MenuViewModel : ObservableObject
    {
        /// <summary>
        /// Created once and re-added on every rebuild, so its text and visibility survive
        /// SetupMenu.
        /// </summary>
        private readonly IMenuOption ViewNotificationMenu;

        private readonly List<IMenuItem> _menu;

        internal MenuViewModel()
        {
            _menu = new List<IMenuItem>();

            ViewNotificationMenu = new MenuStringFormattedOption("0", Locale.GetLocalizedString("APM_VIEW_NOTIFICATIONS_MULTI_mnu"), null) { IsVisible = false, Command = ViewNotificationCommand };

            SetupMenu();
        }

        public void CheckMenuChanged()
        {
            if (Model.Instance.AppMenusPlugins == null) return;

            bool menuChanged = false;

            // The query is deferred and is sorted again each time it is enumerated.
            var plugins = from plugin in Model.Instance.AppMenusPlugins.OfType<IWDMenu>()
                          orderby plugin.AppName
                          select plugin;

            if (plugins == null) return;

            foreach (IWDMenu plugin in plugins)
            {
                // A plugin whose handle throws is ignored for this check.
                try
                {
                    // WaitOne(0) tests without blocking; |= does not short-circuit, so every
                    // plugin's handle is tested, and an auto-reset handle is also reset.
                    menuChanged |= plugin.MenuChanged != null && plugin.MenuChanged.WaitOne(0);
                }
                catch { }
            }

            if (menuChanged)
            {
                SetupMenu();
            }
        }

        public void SetupMenu()
        {
            // Cleared first, so an early return or an exception still leaves a menu holding only
            // the fixed entries added in finally.
            _menu.Clear();

            try
            {
                // Returning here still runs the finally block, so the notification and quit
                // entries are always added.
                if (Model.Instance.AppMenusPlugins == null) return;

                var plugins = from plugin in Model.Instance.AppMenusPlugins.OfType<IWDMenu>()
                              orderby plugin.AppName
                              select plugin;

                if (plugins == null) return;

                string temp = null;
                try
                {  
                    // Plugin names, one per line, become the tray tooltip; no plugins or a failure
                    // gives the fixed text instead.
                    temp = string.Join(Environment.NewLine, plugins.Select(x => x.AppName)); 
                }
                catch { }
                NotifyIconTip = (string.IsNullOrEmpty(temp)) ? "DALMEVIA" : temp;
                
                // Count enumerates and sorts the query again.
                int count = plugins.Count();

                // One plugin puts its items at top level; with several, each becomes a submenu
                // named by AppName, e.g. plugins B and A give submenus A then B.
                if (count == 1)
                {
                    var plugin = plugins.First();

                    _menu.AddRange(plugin.MenuItems);
                }
                else
                {
                    foreach (var plugin in plugins)
                    {
                        try
                        {
                            // A plugin that fails while its items are read is logged and skipped
                            // without stopping the others.
                            _menu.Add(new MenuOption(plugin.AppName, plugin.MenuItems));
                        }
                        catch (Exception ex)
                        {
                            string location = this.GetType().Name + ": " + MethodBase.GetCurrentMethod();
                            Log.Logger.LogError(ex.Message, location, ex);
                        }
                    }
                }

                // The separator divides plugin entries from the fixed entries and is left out when
                // there are no plugins.
                if (count > 0) _menu.Add(new MenuSeparator());
            }
            catch (Exception ex)
            {
                string location = this.GetType().Name + ": " + MethodBase.GetCurrentMethod();
                Log.Logger.LogError(ex.Message, location, ex);
            }
            finally
            {
                AddAppManagerMenu();
            }
        }

        private void AddAppManagerMenu()
        {
            _menu.Add(ViewNotificationMenu);
            
            _menu.Add(new MenuOption(Locale.GetLocalizedString("APM_QUIT_LIVEFILE_MAC_mnu")) { Command = QuitCommand });

            // Menu returns the same list instance, so this notification is what makes bindings
            // re-read it.
            NotifyPropertyChanged(() => Menu);
        }

        public string NotifyIconTip { get; private set; }

        public IEnumerable<IMenuItem> Menu { get { return _menu; } }

        /// <summary>
        /// Write-only: 3 sets the text "3" and shows the entry; 0 or a negative value hides it.
        /// </summary>
        public int NotificationCount
        {
            set
            {
                ViewNotificationMenu.Text = value.ToString();
                ViewNotificationMenu.IsVisible = (value > 0);
            }
        }

        protected void OnViewNotifications()
        {
            Model.Instance.NotificationViewModel.ClearNotificationBalloonTipEvents();

            NotificationWindow.ShowInstance(Model.Instance.NotificationViewModel);
        }

        public void ViewNotifications()
        {
            // With a dispatcher the window is opened asynchronously on it rather than on the
            // calling thread.
            if (Dispatcher != null)
            {
                Dispatcher.BeginInvoke(new Action(() => { OnViewNotifications(); }));
            }
            else
            {
                OnViewNotifications();
            }
        }

        protected ICommand viewNotificationCommand;
        protected virtual ICommand ViewNotificationCommand
        {
            get
            {
                if (viewNotificationCommand == null)
                {
                    viewNotificationCommand = new RelayCommand((param) => ViewNotifications());
                }

                return viewNotificationCommand;
            }
        }

        protected ICommand quitCommand;
        public virtual ICommand QuitCommand
        {
            get
            {
                if (quitCommand == null)
                {
                    quitCommand = new RelayCommand((param) => Exit());
                }

                return quitCommand;
            }
        }

        protected void ExitAsync(Object state)
        {
            Log.Logger.LogDebug("Exit trace", "MenuViewModel.ExitAsync");
            Model.Instance.Exit();
        }

        public void Exit()
        {
            Log.Logger.LogDebug("Exit trace", "MenuViewModel.Exit");
            // Returns immediately; Model.Instance.Exit runs on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ExitAsync));
        }
    }
}

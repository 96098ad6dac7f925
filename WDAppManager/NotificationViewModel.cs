/*
 * Keeps the list of notifications shown in the notifications window, fed by callbacks from every
 * notify plugin, and exposes the window's texts and commands. Incoming notifications are
 * marshalled to the UI dispatcher, merged into the list under a lock on it, kept newest first and
 * capped at 500, and may queue a balloon tip. A background task takes queued tips one at a time,
 * raises NotificationBalloonTipEvent and waits out each tip's duration before the next. Clearing
 * entries updates the menu's notification count and tells the owning plugin through the
 * application dispatcher.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Threading;
using System.Reflection;
using WDLocale;
using System.Windows.Controls;
using WDLog;
using WDNotify.Factories;
using WDNotify.Functions;
using System.ComponentModel;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
namespace WDAppManager
{
    internal class NotificationViewModel : MVVM.ObservableObject
    {
        /// <summary>
        /// Creates the queue before starting the task that takes from it, and both before
        /// subscribing to plugins, so the first callback finds everything ready. If a plugin's
        /// Notify throws, the error is logged and the remaining plugins are still subscribed.
        /// </summary>
        internal NotificationViewModel()
        {
            Notifications = new Notifications();
            BalloonTipQueue = new BlockingCollection<NotificationBalloonTipEventViewModelArgs>();
            TooltipBalloonDispatcher = StartDispatchingTooltipBalloons();

            foreach (IWDNotify plugin in Model.Instance.AppNotifyPlugins)
            {
                try
                {
                    plugin.Notify(OnNotify, System.Threading.CancellationToken.None);
                }
                catch (Exception ex)
                {
                    var MethodName = GetType().Name + ": " + MethodBase.GetCurrentMethod();
                    Log.Logger.LogError(ex.Message, MethodName, ex);
                }
            }

        }
        /// <summary>
        /// TryTake returns at once if the consumer task empties the queue between Count and it.
        /// </summary>
        public void ClearNotificationBalloonTipEvents()
        {
            NotificationBalloonTipEventViewModelArgs tip;
            while (BalloonTipQueue.Count > 0)
            {
                BalloonTipQueue.TryTake(out tip);
            }
        }


        public Notifications Notifications { get; private set; }

        internal class NotificationBalloonTipEventViewModelArgs : EventArgs
        {
            internal string TipTitle { get; set; }
            internal string TipText { get; set; }
            internal int TipDuration { get; set; }
        }
        /// <summary>
        /// Starts with an empty handler so the dispatching task can raise the event without a null
        /// check; the public event adds and removes handlers on this field.
        /// </summary>
        event EventHandler<NotificationBalloonTipEventViewModelArgs> _notificationBalloonTipEvent = (sender, e) => { };

        public event EventHandler<NotificationBalloonTipEventViewModelArgs> NotificationBalloonTipEvent
        {
            add { _notificationBalloonTipEvent += value; }
            remove { _notificationBalloonTipEvent -= value; }
        }

        public string TitleText { get { return Locale.GetLocalizedString("APM_NOTIFICATIONS_win"); } }
        public string ClearAllButtonText { get { return Locale.GetLocalizedString("APM_NOTIFICATIONS_CLEAR_ALL_btn"); } }
        public string ViewNotificationsText { get { return Locale.GetLocalizedString("APM_NOTIFICATIONS_inf"); } }
        public string HelpText { get { return Locale.GetLocalizedString("APM_ASSIST_LEARNINGCTR_btn"); } }
        public string CloseText { get { return Locale.GetLocalizedString("APM_CLOSE_btn"); } }

        protected MVVM.RelayCommand<IWDNotification> actionCommand;
        /// <summary>
        /// Built on first read and reused. It runs the notification's own action and logs any
        /// exception.
        /// </summary>
        public MVVM.RelayCommand<IWDNotification> ActionCommand
        {
            get
            {
                if (actionCommand == null)
                    actionCommand = new MVVM.RelayCommand<IWDNotification>(param =>
                    {
                        try
                        {
                            param.Action.DoAction();
                        }
                        catch (Exception ex)
                        {
                            var MethodName = GetType().Name + ": " + MethodBase.GetCurrentMethod();
                            Log.Logger.LogError(ex.Message, MethodName, ex);

                        }
                    });
                return actionCommand;
            }
        }

        protected MVVM.RelayCommand<IWDNotification> clearCommand;
        /// <summary>
        /// Removes one entry, updates the menu count and tells the owning plugin, all under the
        /// same lock that OnNotification uses.
        /// </summary>
        public MVVM.RelayCommand<IWDNotification> ClearCommand
        {
            get
            {
                if (clearCommand == null)
                    clearCommand = new MVVM.RelayCommand<IWDNotification>(param => {

                        lock (Notifications)
                        {
                            Notifications.Remove(param);
                            Model.Instance.MenuViewModel.NotificationCount = Notifications.Count;
                            RouteNotificationRemoved(param);
                        }
                    });
                return clearCommand;
            }
        }

        protected ICommand clearAllCommand;
        public ICommand ClearAllCommand
        {
            get
            {
                if (clearAllCommand == null)
                    clearAllCommand = new MVVM.RelayCommand(param =>
                    {
                        lock (Notifications)
                        {
                            // Copies the list before clearing it, so every removed entry can still
                            // be passed to its plugin afterwards.
                            var removed = Notifications.ToList();
                            Notifications.Clear();
                            Model.Instance.MenuViewModel.NotificationCount = Notifications.Count;
                            foreach (var notification in removed)
                                RouteNotificationRemoved(notification);
                        }
                    });
                return clearAllCommand;
            }
        }

        protected ICommand viewOLCCommand;
        public ICommand ViewOLCCommand
        {
            get
            {
                if (viewOLCCommand == null)
                    viewOLCCommand = new MVVM.RelayCommand(param =>
                    {
                        // Path of the learning centre page for the current culture folder under
                        // the common locale folder; it opens in the default browser.
                        var url = Path.Combine(WDLocale.LocaleMgr.CommonLocaleFolder, "WD Sync", LocaleMgr.Instance.CultureFolder, "WDSyncLearningCenter.html");
                        LaunchBrowser(url, null);
                    });
                return viewOLCCommand;
            }

        }



        BlockingCollection<NotificationBalloonTipEventViewModelArgs> BalloonTipQueue { get; set; }
        Task TooltipBalloonDispatcher { get; set; }

        /// <summary>
        /// Runs on the UI thread when a dispatcher is set. An enabled notification replaces a
        /// matching entry and goes to the front; a disabled one removes the entry with the same ID
        /// and AppName. The menu count is updated either way.
        /// </summary>
        private void OnNotification(IWDNotification notification)
        {
            try
            {
                lock (Notifications)
                {

                    if (notification.IsEnabled)
                    {

                        var showTooltip = notification.IsVisible;
                        IWDNotification existingNotification=null;
                        // With PreserveUniqueNotifications set to "True", only an entry with the
                        // same Name, Type, AppName and ID is replaced. Otherwise any entry of the
                        // same Type and AppName is replaced, so each app keeps one notification
                        // per type.
                        if (IsNotificationPropertyEnabled(notification, "PreserveUniqueNotifications", bool.TrueString))
                        {
                            existingNotification = Notifications.FirstOrDefault(x => x.Name.Equals(notification.Name) && x.Type.Equals(notification.Type) && x.AppName.Equals(notification.AppName) && x.ID.Equals(notification.ID));
                        }
                        else
                        {
                            existingNotification = Notifications.FirstOrDefault(x => x.Type.Equals(notification.Type) && x.AppName.Equals(notification.AppName)); 
                        }
                        if (existingNotification != null)
                        {
                            Notifications.Remove(existingNotification);
                            // A replacement shows no balloon tip; only a new, visible notification
                            // does.
                            showTooltip = false;

                        }
                        Notifications.Insert(0, notification);
                        // Drops the oldest entries from the end. For example, with 500 entries a
                        // new one makes 501, and the last is removed, leaving 500.
                        while (Notifications.Count > 500)
                            Notifications.RemoveAt(Notifications.Count - 1);

                        if(showTooltip)
                            QueueNotificationBalloonTipEvent(notification.Name, notification.Description);
                    }
                    else
                    {
                        var existingNotification = Notifications.FirstOrDefault(x => x.ID.Equals(notification.ID)&&x.AppName.Equals(notification.AppName));
                        if (existingNotification != null)
                        {
                            Notifications.Remove(existingNotification);
                        }
                     }
                    Model.Instance.MenuViewModel.NotificationCount = Notifications.Count;
                }
            }
            catch (Exception ex)
            {
                var MethodName = GetType().Name + ": " + MethodBase.GetCurrentMethod();
                Log.Logger.LogError(ex.Message, MethodName, ex);
            }
        }
        private void QueueNotificationBalloonTipEvent(string name, string description)
        {
            // 30 * 1000 ms gives 30 seconds per tip. The queue has no bound, so TryAdd does not
            // wait.
            const int defaultNotifyTime = 30 * 1000;
            NotificationBalloonTipEventViewModelArgs eventParams = new NotificationBalloonTipEventViewModelArgs() { TipTitle = name, TipText = description, TipDuration = defaultNotifyTime };
            BalloonTipQueue.TryAdd(eventParams);
        }

        /// <summary>
        /// Take blocks until a tip is queued. The event is raised on this task's thread, not the UI
        /// thread, and the sleep spaces tips by their duration; for example, three queued tips are
        /// raised at 0, 30 and 60 seconds.
        /// </summary>
        private Task StartDispatchingTooltipBalloons()
        {
            return Task.Factory.StartNew(() =>
                {
                    NotificationBalloonTipEventViewModelArgs eventArgs = null;
                    while ((eventArgs = BalloonTipQueue.Take()) != null)
                    {
                        _notificationBalloonTipEvent(this, eventArgs);
                        Thread.Sleep(eventArgs.TipDuration);
                    }

                });
        }

        /// <summary>
        /// Queues the call on the view model's dispatcher when one is set; otherwise handles the
        /// notification on the calling thread.
        /// </summary>
        private void Notification(IWDNotification notification)
        {
            if (Dispatcher != null)
            {
                Dispatcher.BeginInvoke(new Action(() => { OnNotification(notification); }));
            }
            else
            {
                OnNotification(notification);
            }
        }

        private void OnNotify(IWDNotification notification)
        {
            // This handler will be executed in another thread, so marshal the call to our UI thread.
            Notification(notification);
        }

        private delegate void SimpleDelegate();

        /// <summary>
        /// Finds the plugin whose AppName equals the notification's, case included. It then queues
        /// that plugin's NotificationRemoved call at Input priority on the application dispatcher
        /// and returns without waiting.
        /// </summary>
        private void RouteNotificationRemoved(IWDNotification notification)
        {
            try
            {
                if (notification != null && notification.AppName != null)
                {

                    IWDNotify plugin = Model.Instance.AppNotifyPlugins.FirstOrDefault(pi => pi.AppName == notification.AppName);
                    if (plugin != null)
                    {

                        SimpleDelegate action = delegate
                        {
                            plugin.NotificationRemoved(notification);
                        };
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
                    }

                }
            }
            catch (Exception ex)
            {
                var MethodName = GetType().Name + ": " + MethodBase.GetCurrentMethod();
                Log.Logger.LogError(ex.Message, MethodName, ex);
            }
        }

        private string GetDefaultBrowser()
        {
            string result = string.Empty;
            // Default value of HKEY_CLASSES_ROOT\HTTP\shell\open\command, opened read-only.
            string key = @"HTTP\shell\open\command";
            using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(key, false))
            {
                // The registry command value is split on quotes, and the text between the first
                // pair is taken as the browser executable; a missing key or an unquoted value
                // gives none.
                string[] command = (registryKey?.GetValue(null, null) ?? string.Empty).ToString().Split('"');
                if (command.Length > 1)
                    result = command[1];
            }
            return result;
        }

        private void LaunchBrowser(string url, string tag)
        {
            string browser = GetDefaultBrowser();
            if (!string.IsNullOrEmpty(browser))
            {
                url += tag;
                url = url.Replace("\\", "/");
                if (!url.ToLower().StartsWith("http"))
                    url = "file:///" + url;
                url = string.Format("\"{0}\"", url);
                // Start the default browser.
                //
                try
                {
                    Process p = new Process();
                    p.StartInfo.FileName = browser;
                    p.StartInfo.Arguments = url;
                    p.Start();
                    p.Dispose();
                }
                catch { }

            }
        }

        /// <summary>
        /// True only when the bag holds the key with a value equal to expectedValue, case included;
        /// for example "True" matches bool.TrueString but "true" does not. A null notification or
        /// bag gives false.
        /// </summary>
        private bool IsNotificationPropertyEnabled(IWDNotification notification, string propertyKeyName, string expectedValue)
        {
            string actualValue = null;
            return notification != null && notification.PropertyBag != null && notification.PropertyBag.TryGetValue(propertyKeyName, out actualValue) && (string.Compare(actualValue, expectedValue) == 0)
                ;
        }

    }
}

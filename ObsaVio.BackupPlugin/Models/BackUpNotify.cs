/*
 * Turns notifications queued by the backup service into notification objects for the host. A named
 * auto-reset event for the current Windows user wakes a thread-pool wait, and OnNotification then
 * drains the service queue, builds a BackupNotification for each entry and posts it.
 * PostNotification hands each one, on a pool thread, to the callback last given to Notify or
 * NotifyUpdate, which is stored in a static field shared by every instance; with no callback
 * stored, the notification is not delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using WDLog;
using WDNotify.Factories;
using WDNotify.Functions;

namespace ObsaVio.BackupPlugin.Models
{
	public class BackUpNotify : IWDNotify, WDAppPlugin.IPropertyBag, IDisposable
	{
		private readonly Object syncRoot;
		private readonly EventWaitHandle NotificationEvent;

		public BackUpNotify()
		{
			syncRoot = new object();
			AppName = LocaleMgr.Instance.LookupString("MAIN_win", "ZaldeLix");
			WindowsIdentity ident = WindowsIdentity.GetCurrent();
			NotificationEvent = new EventWaitHandle(false, EventResetMode.AutoReset, String.Format("Backup-{0}-Notifications", ident.User.ToString()));

			// Timeout -1 waits without limit and executeOnlyOnce false re-arms the wait after each
			// signal, so OnNotification runs once for every release of the event.
			ThreadPool.RegisterWaitForSingleObject(NotificationEvent, new WaitOrTimerCallback(OnNotification), null, -1, false);
		}

		private void OnNotification(Object state, bool timeOut)
		{
			// The lock keeps two wake-ups from draining the queue at the same time; a later signal
			// simply finds whatever is left.
			lock (syncRoot)
			{
				try
				{
					using (var service = QuareTiaClient.GetInstance())
					{
						NotificationType type;
						string title;
						string message;
						string deviceName;

						// Loops until the service reports its queue empty, so one signal can
						// deliver several notifications; any error ends the loop and is swallowed
						// by the empty catch.
						while (service.PopNotification(out type, out title, out message, out deviceName))
						{
							var arg = new BackupNotification()
							{
								AppName = AppName,
								BalloonTipIcon = BalloonTipIcon.Info,
								Name = title,
								Description = message,
								Persist = false,
								Time = DateTime.Now,
								Type = type.ToString(),
								IsEnabled = true,
								IsVisible = true,
								ID = Guid.NewGuid().ToString(),
								Color = "Black",
							};

							// Only the update type and the four failure types get an action; every
							// other type is posted as built above, as an Info balloon with no
							// Category.
							switch (type)
							{
								case NotificationType.SoftwareUpdateAvailable:
									arg.Category = "SOFTWAREUPDATE";
									arg.Type = "SoftwareUpdate";
									arg.Persist = false;
									arg.Color = "Green";
									arg.Action = new SoftwareUpdateNotificationAction()
									{
										Type = arg.Category,
										ID = arg.ID,
										Description = arg.Name + "\r\n\r\n" + arg.Description,
										Name = LocaleMgr.Instance.LookupString("NOTIFICATIONS_UPDATE_btn", "ZaldeLix"),
									};
									break;
								case NotificationType.AuthenticationFailed:
								case NotificationType.TargetMissing:
								case NotificationType.TargetFull:
								case NotificationType.BackupFailed:
									arg.Color = "DarkRed";
									arg.Persist = true;
									arg.BalloonTipIcon = BalloonTipIcon.Error;
									arg.Action = new BaseNotificationAction()
									{
										Type = arg.Category,
										ID = arg.ID,
										Description = (arg.Name + "\r\n\r\n" + arg.Description),
										Name = LocaleMgr.Instance.LookupString("NOTIFICATIONS_VIEW_btn", "ZaldeLix"),
										Args = "-preferences",
									};
									break;
							}

							PostNotification(arg);
						}
					}
				}
				catch
				{
				}
			}
		}


		public string AppName { get; private set; }

		public string[] GetSupportedLocales()
		{
			return LocaleMgr.Instance.GetCultures().Select(x => x.Name).ToArray();
		}

		static WDNotify.Factories.NotifyHandler _callback;

		public string Locale { get; set; }

		public Task Notify(WDNotify.Factories.NotifyHandler callback, CancellationToken cancellationToken)
		{
			// Only stores the callback, replacing any earlier one for all instances, and returns
			// null instead of a task.
			Interlocked.Exchange<NotifyHandler>(ref _callback, callback);
			return null;
		}

		public Task NotifyUpdate(WDNotify.Factories.NotifyHandler callback, CancellationToken cancellationToken)
		{
			Interlocked.Exchange<NotifyHandler>(ref _callback, callback);
			return null;
		}


		public WDNotify.Functions.IWDNotification GetNotification(string id)
		{
			return null;
		}

		public void ExternalNotification(string[] parameters)
		{
		}



		public void NotificationRemoved(IWDNotification notification)
		{

		}

		public void PostNotification(WDNotify.Functions.IWDNotification notification)
		{
			WaitCallback callback = new WaitCallback((state) =>
			{
				NotifyHandler temp = null;
				// Reads the shared callback once, so a concurrent Notify cannot change it between
				// the null check and the call.
				Interlocked.Exchange<NotifyHandler>(ref temp, _callback);
				if (temp != null)
				{
					temp(state as IWDNotification);
				}
			});
			ThreadPool.QueueUserWorkItem(callback, notification);
		}
		#region IDisposable members
		public void Dispose() { }
		#endregion
		#region IPropertyBag members
		public System.Collections.Generic.Dictionary<string, string> PropertyBag { get; protected set; }
		#endregion
	}
}

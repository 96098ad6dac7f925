using System;
using System.Collections.Generic;
using WDNotify.Functions;

namespace ObsaVio.BackupPlugin
{
	/// <summary>
	/// Data carrier handed to the notification host; setters are internal so only this assembly
	/// fills it in.
	/// </summary>
	public class BackupNotification : IWDNotification, WDAppPlugin.IPropertyBag, IDisposable
	{
		public string AppName { get; internal set; }

		/// <summary>
		/// Catagory
		/// </summary>
		public string Category { get; internal set; }

		/// <summary>
		/// Type
		/// </summary>
		public string Type { get; internal set; }

		/// <summary>
		/// Group ID
		/// </summary>
		public string ID { get; internal set; }

		/// <summary>
		/// Notification title
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Notification text
		/// </summary>
		public string Description { get; internal set; }

		/// <summary>
		/// Notification image URI
		/// </summary>
		public Uri NotificationImage { get; internal set; }

		/// <summary>
		/// Notification severity
		/// </summary>
		public BalloonTipIcon BalloonTipIcon { get; internal set; }

		/// <summary>
		/// A color name; BackUpNotify sets "Black", "Green" or "DarkRed".
		/// </summary>
		public string Color { get; internal set; }

		/// <summary>
		/// Notification time stamp
		/// </summary>
		public DateTime Time { get; internal set; }

		/// <summary>
		/// Notification state
		/// </summary>
		public bool IsEnabled { get; internal set; }

		/// <summary>
		/// Display notification balloon
		/// </summary>
		public bool IsVisible { get; internal set; }

		/// <summary>
		/// Keep notification after callout close
		/// </summary>
		public bool Persist { get; internal set; }

		/// <summary>
		/// Notification Action/ Resolution
		/// </summary>
		public IWDNotificationAction Action { get; internal set; }

		public void Dispose()
		{ }

		/// <summary>
		/// Additional Properties for notifications
		/// </summary>
		public Dictionary<string, string> PropertyBag { get; protected set; }
	}
}

// Stand-in for the maker's notification library (WDNotify): the notifications a plugin posts to the
// app manager and the contract it exports for that.
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using WDAppPlugin;
using WDNotify.Functions;

namespace WDNotify.Functions
{
    public enum BalloonTipIcon
    {
        Info,
        Error
    }

    /// <summary>
    /// What the user can do about a notification.
    /// </summary>
    public interface IWDNotificationAction
    {
        void DoAction();
    }

    public interface IWDNotification : IPropertyBag
    {
        string AppName { get; }
        string Type { get; }
        string ID { get; }
        string Name { get; }
        string Description { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        IWDNotificationAction Action { get; }
    }
}

namespace WDNotify.Factories
{
    public delegate void NotifyHandler(IWDNotification notification);

    [InheritedExport(typeof(IWDNotify))]
    public interface IWDNotify
    {
        string AppName { get; }

        /// <summary>
        /// The plugin hands each notification it posts to the callback.
        /// </summary>
        Task Notify(NotifyHandler callback, CancellationToken cancellationToken);

        /// <summary>
        /// A command for this plugin that reached the app manager from outside.
        /// </summary>
        void ExternalNotification(string[] parameters);

        void NotificationRemoved(IWDNotification notification);
    }
}

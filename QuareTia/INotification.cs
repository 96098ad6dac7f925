using System;

namespace QuareTia
{
    /// <summary>
    /// All members are get-only, so a consumer cannot change a notification through this interface.
    /// </summary>
    public interface INotification
    {
       
        NotificationType NotifyType { get;  }
        String Title { get; }
        String Message { get; }
        String DeviceName { get; }
    }
}

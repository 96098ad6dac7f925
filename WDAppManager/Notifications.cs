/*
 * Observable list of notifications, so bound views update as entries change.
 */
using System.Collections.ObjectModel;
using WDNotify.Functions;


namespace WDAppManager
{
    public class Notifications : ObservableCollection<IWDNotification>
    {
    }
}

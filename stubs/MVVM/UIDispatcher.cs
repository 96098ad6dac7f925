// Stand-in for the maker's MVVM library: the dispatcher view models post work to, made from WPF's
// dispatcher. Calls go through the (priority, delegate) form, the one Mono's WindowsBase implements.
using System;
using System.Windows.Threading;

namespace MVVM
{
    public sealed class UIDispatcher
    {
        private readonly Dispatcher dispatcher;

        private UIDispatcher(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public static implicit operator UIDispatcher(Dispatcher dispatcher)
        {
            return dispatcher == null ? null : new UIDispatcher(dispatcher);
        }

        public void BeginInvoke(Delegate method, params object[] args)
        {
            this.dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => method.DynamicInvoke(args)));
        }
    }
}

// Stand-in for the maker's MVVM library: change-notifying view model base and its dispatcher.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace MVVM
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// The UI thread's dispatcher, set by the program at start.
        /// </summary>
        public static UIDispatcher Dispatcher { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
            }
        }
    }
}

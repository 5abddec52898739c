/*
 * Lets items be changed from any thread while the CollectionChanged and PropertyChanged events
 * reach their handlers on one dispatcher, chosen when the collection is built. Each override
 * checks whether the calling thread owns that dispatcher. If it does, the event is raised at once;
 * otherwise the caller blocks on Invoke until the handlers have run there.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace UtiFramework
{
    /// <summary>
    /// ObservableCollection that may be filled on a worker thread: its change events are raised on
    /// the application's UI dispatcher.
    /// </summary>
    public class DispatcherNotifiedObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Comes from Application.Current when an application exists; otherwise it is the
        /// dispatcher of the thread that constructs the collection.
        /// </summary>
        private readonly Dispatcher dispatcher = UIDispatcher();

        private static Dispatcher UIDispatcher()
        {
            return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (this.dispatcher.CheckAccess())
            {
                base.OnCollectionChanged(e);
            }
            else
            {
                // The item has already been changed on the calling thread; only the event crosses
                // over, at DataBind priority, and the caller waits until it has been handled.
                this.dispatcher.Invoke(DispatcherPriority.DataBind, new Action<NotifyCollectionChangedEventArgs>(base.OnCollectionChanged), e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.dispatcher.CheckAccess())
            {
                base.OnPropertyChanged(e);
            }
            else
            {
                this.dispatcher.Invoke(DispatcherPriority.DataBind, new Action<PropertyChangedEventArgs>(base.OnPropertyChanged), e);
            }
        }
    }
}

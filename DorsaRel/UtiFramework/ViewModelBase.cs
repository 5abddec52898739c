using System.ComponentModel;

namespace UtiFramework
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged and shares one Mediator between all of them.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private static readonly Mediator mediator = new Mediator();

        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase()
        {
        }

        public static Mediator Mediator
        {
            get { return mediator; }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

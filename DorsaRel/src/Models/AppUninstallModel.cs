/*
 * Extends the uninstall library's AppUninstall with change notification for binding. It adds an
 * icon image and a Needmodify flag, and re-exposes Iconpath so that setting it raises
 * PropertyChanged. Each setter stores its value first and then notifies.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;
using RegCoreLib.Uninstall;

namespace DorsaRel.Models
{
    /// <summary>
    /// An AppUninstall row for binding, with its icon image and whether the icon still has to be
    /// found (Needmodify 1).
    /// </summary>
    public class AppUninstallModel : AppUninstall, INotifyPropertyChanged
    {
        private BitmapSource bmpsource;
        private int needmodify;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Declared with new, not override, so only assignments made through an AppUninstallModel
        /// reference raise the event. Setting Iconpath through an AppUninstall reference changes
        /// the value silently.
        /// </summary>
        public new string Iconpath
        {
            get { return base.Iconpath; }
            set { base.Iconpath = value; NotifyPropertyChanged("Iconpath"); }
        }

        public BitmapSource Bmpsource
        {
            get { return bmpsource; }
            set { bmpsource = value; NotifyPropertyChanged("Bmpsource"); }
        }

        public int Needmodify
        {
            get { return needmodify; }
            set { needmodify = value; NotifyPropertyChanged("Needmodify"); }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

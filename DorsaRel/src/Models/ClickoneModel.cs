using UtiFramework;

namespace DorsaRel.Models
{
    /// <summary>
    /// One row of the one-click screen: job name, its icon and its status image.
    /// </summary>
    public class ClickoneModel : ModelBase
    {
        private string name;
        private string img_source;
        private string status;

        public string Name
        {
            get { return name; }
            set { name = value; NotifyPropertyChanged("Name"); }
        }

        public string Img_source
        {
            get { return img_source; }
            set { img_source = value; NotifyPropertyChanged("Img_source"); }
        }

        public string Status
        {
            get { return status; }
            set { status = value; NotifyPropertyChanged("Status"); }
        }
    }
}

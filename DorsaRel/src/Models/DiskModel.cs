/*
 * Holds the description of one disk for data binding: letter, size, free space, free percentage,
 * volume serial number, file system and type, plus a collection of Value items. Each setter stores
 * the new value and then raises a change notification named after its property, so bound views
 * refresh. No equality check is made, so assigning the same value again still notifies. Free space
 * is kept as a number, while size and percentage are held as ready-made text.
 */
using System.Collections.ObjectModel;
using Microsoft.Win32;
using UtiFramework;

namespace DorsaRel.Models
{
    //Used MVVM Design PATTERN
    //ModelBase for implement INotifyPropertyChanged Event


    public class DiskModel : ModelBase
    {
        private string disk_letter;
        private string disk_size;
        /// <summary>
        /// Stored as a double, unlike size and percentage, which are strings; no code here derives
        /// one from another.
        /// </summary>
        private double disk_free;
        private string disk_free_percentage;
        private string volumn_serial_no;
        private string filesystem;
        private string disktype;

        public string Disk_letter
        {
            get { return disk_letter; }
            set
            {
                disk_letter = value;
                // The string must match the property name exactly, or bindings on that property
                // will not refresh; this holds for every setter below.
                NotifyPropertyChanged("Disk_letter");
            }
        }

        public string Disk_size
        {
            get { return disk_size; }
            set
            {
                disk_size = value;
                NotifyPropertyChanged("Disk_size");
            }
        }

        public double Disk_free
        {
            get { return disk_free; }
            set
            {
                disk_free = value;
                NotifyPropertyChanged("Disk_free");
            }
        }
        public string Disk_free_percentage
        {
            get { return disk_free_percentage; }
            set
            {
                disk_free_percentage = value;
                NotifyPropertyChanged("Disk_free_percentage");
            }
        }

        public string Volumn_serial_no
        {
            get { return volumn_serial_no; }
            set
            {
                volumn_serial_no = value;
                NotifyPropertyChanged("Volumn_serial_no");
            }
        }

        public string Filesystem
        {
            get { return filesystem; }
            set
            {
                filesystem = value;
                NotifyPropertyChanged("Filesystem");
            }
        }

        public string Disktype
        {
            get { return disktype; }
            set
            {
                disktype = value;
                NotifyPropertyChanged("Disktype");
            }
        }

        /// <summary>
        /// Created with the object, so Valuecollection is not null unless a caller assigns null
        /// through the setter.
        /// </summary>
        private ObservableCollection<Value> valuecollection = new ObservableCollection<Value>();

        public ObservableCollection<Value> Valuecollection
        {
            get { return valuecollection; }
            set
            {
                // Only replacing the whole collection raises this notification; adding or removing
                // items is reported by the ObservableCollection itself.
                valuecollection = value;
                NotifyPropertyChanged("Valuecollection");
            }
        }
    }

}

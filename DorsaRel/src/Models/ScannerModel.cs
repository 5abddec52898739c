using System.Collections.ObjectModel;
using RegCoreLib.Backup;
using RegCoreLib.RegCleaner;
using UtiFramework;

namespace DorsaRel.Models
{
    /// <summary>
    /// Wraps one registry scanner for binding: Scan runs it and turns each RegistryError it finds
    /// into an ErrorModel.
    /// </summary>
    public class ScannerModel : ModelBase
    {
        private BaseScanner baseScanner;
        private bool selected;
        private int errorcount;
        private ObservableCollection<ErrorModel> errors = new ObservableCollection<ErrorModel>();

        public ScannerModel()
        {
        }

        public ScannerModel(BaseScanner baseScanner)
        {
            this.baseScanner = baseScanner;
        }

        public BaseScanner BaseScanner
        {
            get { return baseScanner; }
            set { baseScanner = value; NotifyPropertyChanged("BaseScanner"); }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; NotifyPropertyChanged("Selected"); }
        }

        public int Errorcount
        {
            get { return errorcount; }
            set { errorcount = value; NotifyPropertyChanged("Errorcount"); }
        }

        public ObservableCollection<ErrorModel> Errors
        {
            get { return errors; }
        }

        public void Scan()
        {
            errors.Clear();
            baseScanner.Startscan();
            foreach (RegistryError error in baseScanner.ErrorList)
            {
                errors.Add(new ErrorModel(error));
            }
            Errorcount = errors.Count;
        }

        public void reset()
        {
            errors.Clear();
            Errorcount = 0;
        }

        /// <summary>
        /// A copy for the results list: same scanner and error models in a collection of its own,
        /// so a later scan does not change what the results show.
        /// </summary>
        public ScannerModel GetCopy()
        {
            ScannerModel copy = new ScannerModel(baseScanner) { selected = selected, errorcount = errorcount };
            foreach (ErrorModel error in errors)
            {
                copy.errors.Add(error);
            }
            return copy;
        }

        /// <summary>
        /// Deletes every selected error, exporting it to backup first when doBackup is true.
        /// </summary>
        public void Delete(Backup backup, bool doBackup)
        {
            foreach (ErrorModel error in errors)
            {
                if (error.Selected)
                {
                    error.delete(backup, doBackup);
                }
            }
        }
    }
}

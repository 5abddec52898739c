/*
 * Wraps one registry error as a selectable row with a display name. It deletes the key or value on
 * request, exporting it to a Backup first when asked. BackupModel is a separate read-only record
 * of one backup: its name, time, size text and path, all fixed at construction.
 */
using RegCoreLib.RegCleaner;
using RegCoreLib.RegistryUtility;
using System;

using Microsoft.Win32;
using System.IO;

using RegCoreLib.Backup;
using UtiFramework;

namespace DorsaRel.Models
{
    public class ErrorModel : ModelBase
    {
        private RegistryError _Error;
        private bool _Selected;
        private string _Name;
        
        /// <summary>
        /// Each ErrorModel has its own helper, and delete passes it the key as text.
        /// </summary>
        private RegCoreLib.RegistryHelper regHelper = new RegCoreLib.RegistryHelper();

        public RegistryError Error
        {
            get
            {
                return _Error;
            }

            set
            {
                _Error = value;
                NotifyPropertyChanged("Error");
            }
        }

        public bool Selected
        {
            get
            {
                return _Selected;
            }

            set
            {
                _Selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }

            // Raises no notification, unlike Error and Selected, so a changed name is not
            // announced to bound views.
            set
            {
                _Name = value;
            }
        }
        /// <summary>
        /// Rows start selected, and Selected is set through its property, so a notification fires
        /// during construction. The name joins the value and key: value Run with key text HKCU\X
        /// gives "Run [HKCU\X]". A null error throws.
        /// </summary>
        public ErrorModel(RegistryError error)
        {
            _Error = error;
            Selected = true;
            _Name = error.Value + " [" + error.HKey.ToString() + "]";
        }

        /// <summary>
        /// The export runs before the deletion, so a failing export throws before anything is
        /// removed. backup is used only when dobackup is true, so it may be null otherwise. The
        /// result is 0 on every path.
        /// </summary>
        public int delete(Backup backup, bool dobackup)
        {

            // Types other than KEY and VALUE do nothing and still return 0.
            switch (_Error.Type)
            {
                // A KEY error exports and deletes the whole key.
                case RegistryError.errtype.KEY:
                    if (dobackup)
                    {
                        backup.ExportRegKey(_Error.HKey);
                    }

                    regHelper.deleteRegKey(_Error.HKey.ToString());
                               
                    break;
                // A VALUE error touches only the named value under the key.
                case RegistryError.errtype.VALUE:
                    if (dobackup)
                    {
                        backup.ExportRegValue(_Error.HKey, _Error.Value);
                    }
                    regHelper.deleteRegValue(_Error.HKey.ToString(), _Error.Value);
       
                    break;
            }
            

            return 0;
        }
    }

    /// <summary>
    /// Has no setters and no change notification, so a changed backup needs a new instance.
    /// </summary>
    public class BackupModel
    {
        private string _Name;
        private DateTime _DateTime;
        private string _Size;
        private string _Path;
        public string Name
        {
            get
            {
                return _Name;
            }   
        }

        public DateTime DateTime
        {
            get
            {
                return _DateTime;
            }
            
        }

        public string Size
        {
            get
            {
                return _Size;
            }
            
        }

        public string Path
        {
            get
            {
                return _Path;
            }
           
        }

        public BackupModel(string name, DateTime datetime, string size, string path)
        {
            _Name = name;
            _DateTime = datetime;
            _Size = size;
            _Path = path;
        }
    }
}

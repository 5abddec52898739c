/*
 * The constructor builds the backup list once from the files on disk, and a restore hands the
 * selected file's path to Backup.ImportKey. The command's CanExecute reads the same selectedBackup
 * field that SelectedBackup sets, which gates the restore on a selection. Nothing rebuilds the
 * list after the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using RegCoreLib.Backup;
using UtiFramework;
using DorsaRel.Models;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Lists the registry backups that Backup writes (Personal\GarbeZo\mf*.reg) and imports the
    /// selected one back.
    /// </summary>
    public class RestoreViewModel : ViewModelBase
    {
        private ObservableCollection<BackupModel> backups = new ObservableCollection<BackupModel>();
        private BackupModel selectedBackup;
        private SimpleCommand restore;

        public RestoreViewModel()
        {
            // ExecuteRestore dereferences selectedBackup, so it relies on this CanExecute
            // returning false while nothing is selected.
            restore = new SimpleCommand() { CanExecuteDelegate = x => selectedBackup != null, ExecuteDelegate = x => ExecuteRestore() };
            createBackupList();
        }

        public ObservableCollection<BackupModel> Backups
        {
            get { return backups; }
        }

        public BackupModel SelectedBackup
        {
            get { return selectedBackup; }
            set { selectedBackup = value; NotifyPropertyChanged("SelectedBackup"); }
        }

        public SimpleCommand Restore
        {
            get { return restore; }
        }

        private void createBackupList()
        {
            backups.Clear();
            // The folder sits under the user's Personal folder; when it does not exist the list
            // stays empty.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GarbeZo");
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "mf*.reg"))
            {
                FileInfo info = new FileInfo(file);
                // The size is rounded up to whole KB: 1500 bytes is 1.46, shown as 2 KB, and an
                // empty file shows as 0 KB.
                backups.Add(new BackupModel(info.Name, info.LastWriteTime, Math.Ceiling(info.Length / 1024.0) + " KB", info.FullName));
            }
        }

        private void ExecuteRestore()
        {
            new Backup().ImportKey(selectedBackup.Path);
        }
    }
}

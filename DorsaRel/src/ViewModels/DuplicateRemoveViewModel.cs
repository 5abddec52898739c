/*
 * Drives a duplicate-file screen: the user picks a folder, then a background worker has the
 * FileMatchingManager singleton list its files and group duplicates by the method chosen in
 * VeryLovelyEnum, and the groups come back as a two-level tree in Categories. ChooseState,
 * ScanState and CleanState open the steps in order: only folder choice at start, scanning once a
 * folder is picked, and cleaning once a scan finds groups. Setting DuplicateScan to true starts
 * the scan and false stops it, and the completion handler resets it. The Clean command only shows
 * a message, while DupCleaning holds the selection check and confirmation for the cleaning worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.IO;
using RegCoreLib.Match;
using DorsaRel.Models;
using UtiFramework;


namespace DorsaRel.ViewModels
{
    public class DuplicateRemoveViewModel : UtiFramework.ViewModelBase
    {
        /// <summary>
        /// Top-level nodes are duplicate groups named after the first file's name, and each child
        /// is one full path whose Selected flag check() reads.
        /// </summary>
        private DispatcherNotifiedObservableCollection<TreeCategory> _Categories = new DispatcherNotifiedObservableCollection<TreeCategory>();
        private UtiFramework.SimpleCommand _LoadCommand;
        private bool chooseState = true;
        private bool scanState = true;
        private bool cleanState = true;
        private string _FolderName;
        private bool processing;
        private string _Percentage;
        private string btnscanTitle;
        private string btncleanTitle;
        private UtiFramework.SimpleCommand scan;
        /// <summary>
        /// Holds the last value given to DuplicateScan, whose setter also starts or stops the scan.
        /// </summary>
        private bool duplicateScan;
        private UtiFramework.SimpleCommand clean;
        private bool dupCleaning;
        /// <summary>
        /// Both workers are replaced by the setup methods the constructor calls, and only those
        /// replacements have handlers attached.
        /// </summary>
        private BackgroundWorker dupScannerWorker = new BackgroundWorker();
        private BackgroundWorker dupCleanerWorker = new BackgroundWorker();

        public DuplicateRemoveViewModel()
        {
            BtnscanTitle = "Scan";
            BtncleanTitle = "Clean";

            ChooseState = true;
            ScanState = false;
            CleanState = false;

            // CanExecuteDelegate returns true for each of the three commands, so none of them is
            // ever disabled through the command itself.
            _LoadCommand = new UtiFramework.SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteLoadCommand()
            };

            scan = new UtiFramework.SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteScan(x)
            };

            clean = new UtiFramework.SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteClean(x)
            };
            // Must run in the constructor, because DuplicateScan and DupCleaning test IsBusy on
            // these workers and start them, and their handlers are attached only here.
            SetupDuplicateScanWorker();
            SetupDuplicateCleanWorker();
        }

        public DispatcherNotifiedObservableCollection<TreeCategory> Categories
        {
            get
            {
                return _Categories;
            }
            // Used by the scan completion handler to swap in the collection built on the worker,
            // raising the Categories change.
            private set
            {
                _Categories = value;
                base.NotifyPropertyChanged("Categories");
            }
        }

        public UtiFramework.SimpleCommand LoadCommand
        {
            get
            {
                return _LoadCommand;
            }
        }

        public bool ChooseState
        {
            get
            {
                return chooseState;
            }
            set
            {
                chooseState = value;
                base.NotifyPropertyChanged("ChooseState");
            }
        }

        public bool ScanState
        {
            get
            {
                return scanState;
            }
            set
            {
                scanState = value;
                base.NotifyPropertyChanged("ScanState");
            }
        }

        public bool CleanState
        {
            get
            {
                return cleanState;
            }
            set
            {
                cleanState = value;
                base.NotifyPropertyChanged("CleanState");
            }

        }
        
        private void ExecuteLoadCommand()
        {
            // A WinForms folder dialog used from WPF; ShowDialog blocks until the user closes it.
            System.Windows.Forms.FolderBrowserDialog folderdialog = new System.Windows.Forms.FolderBrowserDialog();
            if (folderdialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) 
            {
                // Cancelling the dialog leaves FolderName unchanged. A chosen folder enables the
                // scan.
                FolderName = folderdialog.SelectedPath;
                ScanState = true;
            }
        }

        public string FolderName
        {
            
            get
            {
                return _FolderName;
            }
            private set
            {
                _FolderName = value;
                base.NotifyPropertyChanged("FolderName");
            }
        }

        /// <summary>
        /// Read only when a scan starts: FirstSelection picks MD5, TheOtherSelection picks
        /// FileLength and YetAnotherOne picks ByName, so a change during a scan affects only the
        /// next one.
        /// </summary>
        public MyLovelyEnum VeryLovelyEnum { get; set; }
        
        public bool Processing
        {
            get
            {
                return processing;
            }
            set
            {
                processing = value;
                base.NotifyPropertyChanged("Processing");
            }
        }

        /// <summary>
        /// Shows the scanning message when a scan starts, then the file count sent through progress
        /// reports.
        /// </summary>
        public string Percentage
        {
            get
            {
                return _Percentage;
            }
            set
            {
                _Percentage = value;
                base.NotifyPropertyChanged("Percentage");
            }
        }

        public string BtnscanTitle
        {
            get
            {
                return btnscanTitle;
            }
            set
            {
                btnscanTitle = value;
                base.NotifyPropertyChanged("BtnscanTitle");
            }
        }

        public string BtncleanTitle
        {
            get
            {
                return btncleanTitle;
            }
            set
            {
                btncleanTitle = value;
                base.NotifyPropertyChanged("BtncleanTitle");
            }
        }
        #region Duplicate File Remove
        /// <summary>
        /// Contains all operations related to Scan button including the scanBackgroundWorker
        /// </summary>
        #region Scan

        public UtiFramework.SimpleCommand Scan
        {
            get
            {
                return scan;
            }
        }

        /// <summary>
        /// Compares the parameter case-insensitively, so "Scan" or "scan" starts and "Stop" stops,
        /// while any other text leaves DuplicateScan untouched.
        /// </summary>
        private void ExecuteScan(object o)
        {
            string text = o as string;
            if (text.ToLower() == "scan")
            {
                DuplicateScan = true;
            }
            else if (text.ToLower() == "stop")
            {
                DuplicateScan = false;
            }
        }

        public bool DuplicateScan
        {
            get
            {
                return duplicateScan;
            }
            set
            {
                // The field is stored and the change raised even when the checks below keep the
                // scan from starting.
                duplicateScan = value;
                if (duplicateScan)
                {
                    // RunWorkerAsync throws InvalidOperationException on a busy worker, and this
                    // test also keeps a scan from starting while cleaning runs.
                    if (!dupScannerWorker.IsBusy && !dupCleanerWorker.IsBusy)
                    {
                        if (!string.IsNullOrEmpty(FolderName))
                        {
                            //Change View
                            Processing = true;
                            BtnscanTitle = "Stop";
                            Percentage = "Scanning Files in Selected Folder..";
                            
                            ChooseState = false;
                            ScanState = true;
                            CleanState = false;

                            // Each case wraps the folder and a FileMatching value in a
                            // ParseObject, which DoWork receives as e.Argument.
                            switch (VeryLovelyEnum)
                            {
                                case MyLovelyEnum.FirstSelection:
                                    ParseObject item = new ParseObject()
                                    {
                                        path = FolderName,
                                        method = RegCoreLib.Match.FileMatchingType.FileMatching.MD5
                                    };
                                    dupScannerWorker.RunWorkerAsync(item);
                                    break;
                                case MyLovelyEnum.TheOtherSelection:
                                    ParseObject item2 = new ParseObject()
                                    {
                                        path = FolderName,
                                        method = RegCoreLib.Match.FileMatchingType.FileMatching.FileLength
                                    };
                                    dupScannerWorker.RunWorkerAsync(item2);
                                    break;
                                case MyLovelyEnum.YetAnotherOne:
                                    ParseObject item3 = new ParseObject()
                                    {
                                        path = FolderName,
                                        method = RegCoreLib.Match.FileMatchingType.FileMatching.ByName
                                    };
                                    dupScannerWorker.RunWorkerAsync(item3);
                                    break;
                            }              
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Please Select Folder!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }     
                }
                else
                {
                    // CancelAsync only sets CancellationPending, so the manager is also told to
                    // stop listing and matching, since DoWork runs those calls synchronously. This
                    // branch also runs when the completion handler resets the flag after a normal
                    // finish.
                    BtnscanTitle = "Scan";
                    dupScannerWorker.CancelAsync();
                    FileMatchingManager.GetInstance().StopFileRetrieving();
                    FileMatchingManager.GetInstance().StopFileMatching();
                }
                base.NotifyPropertyChanged("DuplicateScan");
            }
        }

        /// <summary>
        /// The DoWork event of dupScannerWorker contains matching operation.
        /// It defines the function according to UI Selection.
        /// e.argument includes path and matching method
        /// </summary> 
        private void SetupDuplicateScanWorker()
        {
            dupScannerWorker = new BackgroundWorker();
            dupScannerWorker.DoWork += new DoWorkEventHandler(dupScannerWorker_DoWork);
            // Required for CancelAsync in DuplicateScan, which otherwise throws
            // InvalidOperationException.
            dupScannerWorker.WorkerSupportsCancellation = true;

            // ReportProgress on this worker throws unless this is true.
            dupScannerWorker.WorkerReportsProgress = true;
            dupScannerWorker.ProgressChanged += new ProgressChangedEventHandler(dupScannerWorker_ProgressChanged);

            dupScannerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dupScannerWorker_RunWorkerCompleted);
 
        }

        private void dupScannerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Setting DuplicateScan to false restores the "Scan" caption and repeats the stop
            // calls on the finished worker. Categories is cleared first, so a cancelled or failed
            // scan leaves the tree empty. Choosing comes back, and cleaning when there are groups.
            Processing = false;
            DuplicateScan = false;
            ChooseState = true;
            Categories.Clear();
            // Reading e.Result throws when the run was cancelled or raised an exception, so both
            // cases return before it is read.
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                System.Windows.MessageBox.Show(e.Error.Message, "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The cast matches what RetrieveFiles returns in DoWork. For example, two groups found
            // give CleanState true, while none leaves cleaning disabled.
            Categories = (DispatcherNotifiedObservableCollection<TreeCategory>)e.Result;
            CleanState = Categories.Count > 0;
        }

        private void dupScannerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage is shown as a raw count, not a percentage, taken from progress
            // reported on dupScannerWorker.
            Percentage = "Numbers of files to match: " + e.ProgressPercentage.ToString();
        }

        private void dupScannerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and sets no bound property; its groups reach the UI only
            // through e.Result.
            ParseObject pObject = (ParseObject)e.Argument;
            List<List<string>> duplicateFileList = new List<List<string>>();
            // The manager gets this worker and the matching method before it lists the folder's
            // files.
            FileMatchingManager.GetInstance().SetBgWorker(pObject.method, dupScannerWorker);
            List<string> filelist = FileMatchingManager.GetInstance().RetrieveFilesFromDirectory(pObject.path);
            duplicateFileList = FileMatchingManager.GetInstance().FindDuplicateFiles(filelist, pObject.method);
            e.Result = RetrieveFiles(duplicateFileList);
            // Cancel is set from CancellationPending after all work ends, so a stop during the run
            // finishes as Cancelled and the completion handler drops the groups.
            e.Cancel = dupScannerWorker.CancellationPending;
        }

        /// <summary>
        /// Builds the tree from the duplicate lists. For example, [[a\x.txt, b\x.txt], [c\y.txt]]
        /// gives one group "x.txt" with children a\x.txt and b\x.txt.
        /// </summary>
        private DispatcherNotifiedObservableCollection<TreeCategory> RetrieveFiles(List<List<string>> list)
        {
            DispatcherNotifiedObservableCollection<TreeCategory> novelCategories = new DispatcherNotifiedObservableCollection<TreeCategory>();
            for (int i = 0; i < list.Count; i++)
            {
                List<string> tempList = list[i];
                // A list of one file holds no duplicate and is skipped.
                if (tempList.Count > 1)
                {
                    string fileName = Path.GetFileName(tempList[0]);                  
                    TreeCategory tempNovel = new TreeCategory(fileName);
                    for (int j = 0; j < tempList.Count; j++)
                    {
                        // The first file is added again as a child, so every copy, including the
                        // one naming the group, can be selected.
                        tempNovel.SubCategories.Add(new TreeCategory(tempList[j]));                    
                    }
                    novelCategories.Add(tempNovel);
                }
            }
            return novelCategories;
        }

        #endregion

        /// <summary>
        /// Contains all operations related to Clean button including the dupCleanerWorker
        /// </summary>
        #region Clean

        public UtiFramework.SimpleCommand Clean
        {
            get
            {
                return clean;
            }
        }

        /// <summary>
        /// Only shows a message; it does not set DupCleaning, so this command never starts
        /// dupCleanerWorker.
        /// </summary>
        private void ExecuteClean(object o)
        {
            MessageBox.Show("Purchase Licence Version to perform Clean Operation!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// True starts dupCleanerWorker after the idle, selection and confirmation checks; false
        /// restores the caption and requests cancellation.
        /// </summary>
        public bool DupCleaning
        {
            get
            {
                return dupCleaning;
            }
            set
            {
                dupCleaning = value;
                if (dupCleaning)
                {
                    // The message below appears only when nothing is selected, so a busy worker
                    // with a selection does nothing.
                    if (!dupScannerWorker.IsBusy && !dupCleanerWorker.IsBusy && check())
                    {
                        // Cancel leaves all states unchanged, though dupCleaning stays true.
                        if (System.Windows.MessageBox.Show("Are you sure to remove selected files?", "GarbeZo", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            BtncleanTitle = "Stop";
                            Processing = true;
                            ChooseState = false;
                            ScanState = false;
                            CleanState = true;
                            dupCleanerWorker.RunWorkerAsync();

                        }
                    }
                    else if (!check())
                    {
                        System.Windows.MessageBox.Show("No items to clean!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    BtncleanTitle = "Clean";
                    dupCleanerWorker.CancelAsync();
                }
                base.NotifyPropertyChanged("DupCleaning");
            }
        }

        private void SetupDuplicateCleanWorker()
        {
            dupCleanerWorker = new BackgroundWorker();
            dupCleanerWorker.DoWork += new DoWorkEventHandler(dupCleanerWorker_DoWork);
            dupCleanerWorker.WorkerSupportsCancellation = true;

            dupCleanerWorker.WorkerReportsProgress = true;
            dupCleanerWorker.ProgressChanged += new ProgressChangedEventHandler(dupCleanerWorker_ProgressChanged);

            dupCleanerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dupCleanerWorker_RunWorkerCompleted);

        }


        private void dupCleanerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void dupCleanerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void dupCleanerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Returns true once any child of any group is Selected, and an empty Categories gives
        /// false. The break leaves only the inner loop, so the flag, once set, stays true.
        /// </summary>
        private bool check()
        {
            bool flag = false;
            foreach (TreeCategory t in Categories)
            {
                foreach (var item in t.SubCategories)
                {
                    if (item.Selected)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Carries the folder and the matching method to DoWork as one RunWorkerAsync argument. The
    /// method is typed Enum, holds a FileMatching value and is passed to the manager unchanged.
    /// </summary>
    class ParseObject
    {
        public string path
        {
            get;
            set;
        }
        public Enum method
        {
            get;
            set;
        }
    }
}

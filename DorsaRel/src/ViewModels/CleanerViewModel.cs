/*
 * Drives the cleaner screen. It builds one CleanerModel per application name from the cleaner
 * manager, lets the user select them, scans the selected strategies on a background worker, and
 * publishes the cleaners that found files as Results. Setting CleanerScanning to true starts a
 * scan when both workers are idle and some strategy is selected; setting it to false clears the
 * flag the scan loop watches and requests cancellation. ChooseState, ScanState, CleanState, the
 * button titles and Expanded are switched together when a scan starts and when it ends. The Clean
 * command only shows a licence notice.
 */
using System;
using UtiFramework;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using DorsaRel.Models;
using DorsaRel.Services;

namespace DorsaRel.ViewModels
{
    // Cleaner Main ViewModel Class(Top most of all other Cleaner View Models)
    // Created Cleaner Object Model Collection By using CleanerManger Class

    public class CleanerViewModel : ViewModelBase
    {

        #region Member Variables

        private SimpleCommand scan;
        /// <summary>
        /// Written on the UI side by the setter and by AutoScan, and read by the scan loop on the
        /// worker thread before each cleaner.
        /// </summary>
        private bool cleanerScanning = false;
        /// <summary>
        /// This first instance has no handlers attached; the constructor replaces it in
        /// SetupCleanerScannerWorker before any scan can start. The remover field below is handled
        /// the same way.
        /// </summary>
        private BackgroundWorker cleanerScannerWorker = new BackgroundWorker();
        private SimpleCommand clean;
        private bool cleanerRemoving = false;
        private BackgroundWorker cleanerRemoverWorker = new BackgroundWorker();
        private bool flagSelectAll=false;
        private bool chooseState = true;
        bool scanState = true;
        bool cleanState = true;
       

        #endregion

        #region Event Methods



        public SimpleCommand Scan
        {
            get
            {
                return this.scan;
            }
        }

        private void ExecuteScan(object o)
        {
            string command = o as string;

            // The parameter is compared in lower case; any value other than scan or stop is
            // ignored.
            if (command.ToLower() == "scan")
            {
                this.CleanerScanning = true;
            }
            else if (command.ToLower() == "stop")
            {
                this.CleanerScanning = false;
                
            }
        }

        public bool CleanerScanning
        {
            get
            {
                return this.cleanerScanning;
            }
            set
            {

                this.cleanerScanning = value;


                // Turning the flag on starts a scan only when both workers are idle. Otherwise the
                // flag stays true without a scan running, and the change is still announced.
                if (this.cleanerScanning)
                {

                    if (!this.cleanerScannerWorker.IsBusy && !this.cleanerRemoverWorker.IsBusy)
                    {
                        // checkSelected tests each strategy's StrategySelected flag; at least one
                        // must be set before a scan starts.
                        if (checkSelected())
                        {
                            MessageBox.Show("Before Scaning close All Applications!", "uibin uilities 2011", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this.BtnscanTitle = "Stop";
                            this.Scanning = true;
                           
                            this.ScanState = true;
                            this.ChooseState = false;
                            this.CleanState = false;
                            cleanerScannerWorker.RunWorkerAsync();
                            // value is true here, so the expander switches its header to the
                            // details view.
                            this.Expanded = value;
                        }
                        else
                        {
                            MessageBox.Show("Please Select cleaners!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }

                }
                else
                {
                    this.BtnscanTitle = "Scan";
                    this.Expanded = value;
                    // A stop seen inside a cleaner's strategy loop sets e.Cancel, so Results stays
                    // empty. A stop seen between cleaners only trips the flag check, and the
                    // partial results are kept.
                    this.cleanerScannerWorker.CancelAsync();
                }
                NotifyPropertyChanged("CleanerScanning");
            }
        }


        /// <summary>
        /// Must run before any scan, as the constructor ensures; it wires the DoWork, progress and
        /// completion handlers to a fresh worker.
        /// </summary>
        private void SetupCleanerScannerWorker()
        {
            this.cleanerScannerWorker = new BackgroundWorker();
            this.cleanerScannerWorker.DoWork += new DoWorkEventHandler(CleanerScanningWorkerDoWork);
            this.cleanerScannerWorker.WorkerSupportsCancellation = true;
            this.cleanerScannerWorker.WorkerReportsProgress = true;
            this.cleanerScannerWorker.ProgressChanged += new ProgressChangedEventHandler(CleanerScanningWorkerProgressChanged);
            this.cleanerScannerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CleanerScanningWorkerCompleted);
        }

        /// <summary>
        /// Selects every cleaner and then starts a scan without the selection check. It writes the
        /// field directly, so no CleanerScanning change is raised. If either worker is busy, only
        /// the selections and the flag change.
        /// </summary>
        public void AutoScan()
        {
            foreach (var item in this.Cleaners)
			{
                item.CleanerSelected = true;
			}

            this.cleanerScanning = true;

            if (!this.cleanerScannerWorker.IsBusy && !this.cleanerRemoverWorker.IsBusy)
            {
                    MessageBox.Show("Before Scaning close All Applications!", "uibin uilities 2011", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.BtnscanTitle = "Stop";
                    this.Scanning = true;
                   
                    this.ScanState = true;
                    this.ChooseState = false;
                    this.CleanState = false;
                    cleanerScannerWorker.RunWorkerAsync();
                    this.Expanded = true;
            }
        }

   
        
        /// <summary>
        /// Runs on the worker thread. Progress rises by 100 / Cleaners.Count in integer division
        /// and is reported before each cleaner. With 3 cleaners, percent is 33, giving reports of
        /// 33, 66 and 99, then a final 100 after the loop.
        /// </summary>
        private void CleanerScanningWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var resultList = new DispatcherNotifiedObservableCollection<CleanerModel>();

            var maxcount = this.Cleaners.Count;
            var percent = 100 / maxcount;
            var count = 1;


            foreach (var item in this.Cleaners)
            {

                // Stop clears this flag. Leaving here does not set e.Cancel, so the cleaners
                // scanned so far still reach Results.
                if (!this.cleanerScanning)
                {
                    break;
                }

                if (this.cleanerScannerWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                this.cleanerScannerWorker.ReportProgress(count * percent);
                count++;

                // filecount sums FileInfoList counts over the selected strategies that scanned
                // without throwing. cleanerName ends as the ApplicationName of the last such
                // strategy.
                var filecount = 0;
                var cleanerName = "";

                foreach (var strategyModel in item.Strategies)
                {
                    if (strategyModel.StrategySelected)
                    {
                        if (this.cleanerScannerWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }

                        try
                        {
                            // A strategy that throws adds neither its name nor its files; its
                            // message goes to the console and the next strategy runs.
                            strategyModel.Scan();
                            cleanerName = strategyModel.ApplicationName;
                            filecount += strategyModel.FileInfoList.Count;
                            Thread.Sleep(500);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                }

                // An empty name marks a cleaner that found nothing; the results pass below drops
                // it by that test.
                if (filecount == 0)
                {
                    cleanerName = "";
                }

                // Written back onto the live CleanerModel in Cleaners, from the worker thread.
                item.CleanerName = cleanerName;

            }

            this.cleanerScannerWorker.ReportProgress(100);

            Thread.Sleep(500);

            CleanerModel tempModel;

            foreach (var item in this.Cleaners)
            {
                // count is one past the cleaners this scan reached. The rest, left by a stop, hold
                // names and files from before it, so they are no results.
                if (--count == 0)
                {
                    break;
                }
                // Example: three cleaners, with a stop noticed before the second; count is 2, so
                // the first item is copied and the second decrement reaches 0. After a full scan
                // of three, count is 4 and never reaches 0.
                tempModel = new CleanerModel();
                tempModel = item.GetCopy();
                // Only copies with a non-empty CleanerName, which the scan set for cleaners that
                // found files, are returned.
                if (tempModel != null && tempModel.CleanerName.Length > 0)
                {
                    resultList.Add(tempModel);
                }
            }

            // Passed to the completion handler through e.Result, which that handler reads only
            // when the run was neither cancelled nor failed.
            e.Result = resultList;
        }

        private void CleanerScanningWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the thread that started the worker, so the bound text can be set directly.
            this.Percentage = "Please wait.." + e.ProgressPercentage.ToString() + "%";
        }

        private void CleanerScanningWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            this.BtnscanTitle = "Scan";
            this.Expanded = false;


            // Cleared first, so a cancelled or failed scan leaves Results empty; a successful one
            // then replaces the collection.
            this.Results.Clear();

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    // An exception thrown in DoWork arrives here as e.Error.
                    MessageBox.Show(e.Error.Message, "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    this.Results = (DispatcherNotifiedObservableCollection<CleanerModel>)e.Result;

                }
            }

            // Goes through the setter's stop branch, which resets the button title and expander
            // and raises the change. Choosing comes back, and cleaning when there are results.
            this.CleanerScanning = false;
            this.Scanning = false;
            this.ChooseState = true;
            this.CleanState = this.Results.Count > 0;
            
        }

        public SimpleCommand Clean
        {
            get
            {
                return this.clean;
            }
        }

        /// <summary>
        /// Only shows a licence notice; nothing here starts the remover worker.
        /// </summary>
        private void ExecuteClean(object o)
        {
            MessageBox.Show("Purchase Licence Version to perform Clean Operation!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            
        }


        /// <summary>
        /// Parallels CleanerScanning for removal. Turning it on starts the remover worker only when
        /// both workers are idle and checkErrors finds a scanned file; turning it off restores the
        /// button title and the expander.
        /// </summary>
        public bool CleanerRemoving
        {
            get
            {
                return this.cleanerRemoving;
            }
            set
            {
                this.cleanerRemoving = value;

                if (this.cleanerRemoving)
                {

                    if (!this.cleanerScannerWorker.IsBusy && !this.cleanerRemoverWorker.IsBusy)
                    {
                        if (this.checkErrors())
                        {
                            this.BtndeleteTitle = "Stop";
                            this.Scanning = true;
                            
                            this.ScanState = false;
                            this.ChooseState = false;
                            // During removal, scanning and choosing are disabled while CleanState
                            // stays true.
                            this.CleanState = true;                            
                            cleanerRemoverWorker.RunWorkerAsync();
                            this.Expanded = value;
                        }
                        else
                        {
                            MessageBox.Show("No items to clean!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }

                }
                else
                {
                    this.BtndeleteTitle = "Clean";
                    this.Expanded = value;
                }
                NotifyPropertyChanged("CleanerRemoving");
            }
        }


        /// <summary>
        /// Wires the remover handlers to a fresh worker, replacing the field's initial instance;
        /// the constructor calls it after the scanner setup.
        /// </summary>
        private void SetupCleanerRemoverWorker()
        {
            this.cleanerRemoverWorker = new BackgroundWorker();
            this.cleanerRemoverWorker.DoWork += new DoWorkEventHandler(CleanerRemovingWorkerDoWork);
            this.cleanerRemoverWorker.WorkerSupportsCancellation = true;
            this.cleanerRemoverWorker.WorkerReportsProgress = true;
            this.cleanerRemoverWorker.ProgressChanged += new ProgressChangedEventHandler(CleanerRemovingWorkerProgressChanged);
            this.cleanerRemoverWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CleanerRemovingWorkerCompleted);
        }


        private void CleanerRemovingWorkerDoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void CleanerRemovingWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void CleanerRemovingWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Set false while a scan or removal starts, and back to true when a scan completes.
        /// </summary>
        public bool ChooseState
        {
            get
            {
                return this.chooseState;
            }
            set
            {
                this.chooseState = value;
                NotifyPropertyChanged("ChooseState");
            }
        }

        public bool ScanState
        {
            get
            {
                return this.scanState;
            }
            set
            {
                this.scanState = value;
                this.NotifyPropertyChanged("ScanState");
            }
        }

        public bool CleanState
        {
            get
            {
                return this.cleanState;
            }
            set
            {
                this.cleanState = value;
                this.NotifyPropertyChanged("CleanState");
            }
        }


        /// <summary>
        /// Pushes the value onto every cleaner's CleanerSelected. It does not follow later changes
        /// to single cleaners, so it can disagree with them.
        /// </summary>
        public bool FlagSelectAll
        {
            get
            {
                return this.flagSelectAll;
            }
            set
            {                
                this.flagSelectAll = value;

				if(flagSelectAll)
                {
					foreach(var item in this.Cleaners)
                    {
                        item.CleanerSelected=true;
                    }
                }
                else
                {
                    foreach (var item in this.Cleaners)
                    {
                        item.CleanerSelected = false;
                    }
                }  

                this.NotifyPropertyChanged("FlagSelectAll");
            }
        }

        #endregion

        #region Properties

        private string _Percentage;
        public string Percentage
        {
            get
            {
                return this._Percentage;
            }
            set
            {
                this._Percentage = value;
                NotifyPropertyChanged("Percentage");
            }
        }

        private bool _Scanning;
        public bool Scanning
        {
            get
            {
                return this._Scanning;
            }
            set
            {
                this._Scanning = value;
                NotifyPropertyChanged("Scanning");
            }
        }

        private bool _Expanded;
        public bool Expanded
        {
            get
            {
                return this._Expanded;
            }
            set
            {
                this._Expanded = value;
                // The header follows the state: true shows View Details, false shows Select
                // Cleaner.
                if (this._Expanded)
                {
                    ExpanderHeader = "View Details";
                }
                else
                {
                    ExpanderHeader = "Select Cleaner";
                }

                NotifyPropertyChanged("Expanded");
            }
        }
        
        private string _ExpanderHeader;
        public string ExpanderHeader
        {
            get
            {
                return this._ExpanderHeader;
            }
            set
            {
                this._ExpanderHeader = value;
                NotifyPropertyChanged("ExpanderHeader");
            }
        }

        private string btnscanTitle;
        public string BtnscanTitle
        {
            get
            {
                return this.btnscanTitle;
            }
            set
            {
                this.btnscanTitle = value;
                NotifyPropertyChanged("BtnscanTitle");
            }
        }

        private string btndeleteTitle;
        public string BtndeleteTitle
        {
            get
            {
                return this.btndeleteTitle;
            }
            set
            {
                this.btndeleteTitle = value;
                NotifyPropertyChanged("BtndeleteTitle");

            }
        }

        /// <summary>
        /// Read-only property; the collection is filled once by createCleaners, and scans write
        /// names and files back into its items.
        /// </summary>
        public ObservableCollection<CleanerModel> Cleaners
        {
            get
            {
                return this.cleaners;
            }
        }

        /// <summary>
        /// Starts empty, so the completion handler's Clear and Count calls always find a
        /// collection; each successful scan replaces it with the worker's list.
        /// </summary>
        private DispatcherNotifiedObservableCollection<CleanerModel> _Results = new DispatcherNotifiedObservableCollection<CleanerModel>();
        public DispatcherNotifiedObservableCollection<CleanerModel> Results
        {
            get
            {
                return this._Results;
            }
            set
            {
                this._Results = value;
                NotifyPropertyChanged("Results");
            }
        }

        #endregion

        #region Instance Variables

        private ObservableCollection<CleanerModel> cleaners = new ObservableCollection<CleanerModel>();

        #endregion

        #region Constructor
        /// <summary>
        /// ViewModelFactory.Init runs first, and cleaners are built before the workers are wired.
        /// Both commands can always execute; Scan takes scan or stop as its parameter.
        /// </summary>
        public CleanerViewModel()
        {
            ViewModelFactory.Init(this, "cleaner");
            ChooseState = true;
            ScanState = false;
            CleanState=false;
            this.createCleaners();
            this.SetupCleanerScannerWorker();
            this.SetupCleanerRemoverWorker();
            this.Expanded = true;
            this.BtnscanTitle = "Scan";
            this.BtndeleteTitle = "Clean";

            scan = new SimpleCommand
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteScan(x)
            };

            clean = new SimpleCommand
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteClean(x)
            };
        }

        #endregion

        #region User Defined Methods

        /// <summary>
        /// Adds one CleanerModel per name returned by the manager singleton, in that order; a
        /// repeated name gives a repeated entry.
        /// </summary>
        protected void createCleaners()
        {
            CleanerModel cleanerModel = null;
            foreach (var cleanerName in RegCoreLib.Cleaner.CleanerManager.GetInstance().GetCleanableApplication())
            {
                cleanerModel = new CleanerModel();
                cleanerModel.CreateCleaners(cleanerName);
                this.Cleaners.Add(cleanerModel);
            }
        }


          #region User Defined Methods

        /// <summary>
        /// Returns true once any strategy in any cleaner holds at least one file. The break leaves
        /// only the current cleaner's strategies, but the result cannot return to false; with no
        /// cleaners it stays false.
        /// </summary>
        private bool checkErrors()
        {
            bool checkError = false;
            foreach (var cleanerModel in this.Cleaners)
            {
                foreach (var strategyModel in cleanerModel.Strategies)
                {
                    if (strategyModel.FileInfoList.Count > 0)
                    {
                        checkError = true;
                        break;
                    }
                }
            }

            return checkError;
        }

        /// <summary>
        /// True when any strategy in any cleaner has StrategySelected set; false when there are no
        /// cleaners or no selections.
        /// </summary>
        private bool checkSelected()
        {
            bool anySelected = false;
            foreach (var cleanerModel in this.Cleaners)
            {
                foreach (var strategyModel in cleanerModel.Strategies)
                {
                    if (strategyModel.StrategySelected)
                    {
                        anySelected = true;
                        break;
                    }
                }
            }

            return anySelected;
        }

        #endregion
        #endregion

    }
}

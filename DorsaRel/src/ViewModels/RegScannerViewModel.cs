/*
 * Drives the registry scanner view. It wraps each scanner from ScannerManager in a ScannerModel,
 * runs the selected ones on a BackgroundWorker and publishes the outcome. The Scan command passes
 * its parameter to ExecuteScan, which sets RegScanning; that setter either starts the worker or
 * requests cancellation. DoWork resets every model, scans the selected ones with progress reports
 * and returns copies. The completion handler fills Results with the copies that found errors,
 * sends all of them to DashboardManager and totals the errors. ChooseState, ScanState and
 * CleanState tell the view which stage is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using RegCoreLib;
using RegCoreLib.RegCleaner;
using RegCoreLib.Utility;
using UtiFramework;
using DorsaRel.Jobs;
using DorsaRel.Models;
using DorsaRel.Services;


// Registry Cleaner ViewModel
namespace DorsaRel.ViewModels
{
    /// <summary>
    /// RegScannerViewModel
    /// </summary>
    public class RegScannerViewModel : ViewModelBase
    {
         #region --- Variables------
        // Registry Helper Object
        RegistryHelper RegHlper = new RegistryHelper();
        private bool flagRestorePoint = false;
        // Select all flag
        private bool flagSelectAll = false;

        /// <summary>
        /// Always the inverse of hasError, whose setter assigns it.
        /// </summary>
        private bool noError = true;
        /// <summary>
        /// Stage flags for the view: the constructor turns on only ChooseState, a started scan
        /// switches to ScanState, and a cancelled scan returns to ChooseState.
        /// </summary>
        private bool chooseState = true;
        private bool scanState = true;
        private bool cleanState = true;

        // Error count total
        private int _TotalError;
        // Percentage during scanning or cleaning
        private string _Percentage;

        // Toggle panel to open and close
        private bool _Expanded = false;
        // Toggle panel header
        private string _ExpanderHeader;

        /// <summary>
        /// Toggled between "Scan" and "Stop"; ExecuteScan reacts to exactly these two words,
        /// compared without case.
        /// </summary>
        private string btnscanTitle = "Scan";
        private string btncleanTitle = "Clean";
        // Icon image path when there is error when scanning
        private string _ErrorImage;
        // flag to show if there is error while scanning
        private bool _hasError = false;
        // processing flag to indicate if it's working
        private bool processing = false;
       
        // Toggle command to control scanning and stop
        private SimpleCommand scan;
        /// <summary>
        /// Stored even when the setter could not start the worker, so it can read true while
        /// nothing runs.
        /// </summary>
        private bool regScanning = false;
        // Toggle command to control cleaning and stop
        private SimpleCommand clean;
        private bool regCleaning = false;

        // Flag for backup
        private bool flagRegBackup = true;

        // Observable collection of scanners
        private ObservableCollection<ScannerModel> _Scanners = new ObservableCollection<ScannerModel>();
        // Observable collection of scan results
        private ObservableCollection<ScannerModel> _Results = new ObservableCollection<ScannerModel>();


        // Background workers (threads)
        private BackgroundWorker regScannerWorker = new BackgroundWorker();
        /// <summary>
        /// These initial workers are replaced in the constructor by SetupScannerScanWorker and
        /// SetupScannerCleanWorker, which attach the handlers and enable cancellation and progress.
        /// </summary>
        private BackgroundWorker regCleanerWorker = new BackgroundWorker();
        #endregion

        #region --- Getters/Setters ---
        // No error to scan
        public bool NoError
        {
            get { return noError; }
            set { noError = value; NotifyPropertyChanged("NoError"); }
        }

        public bool ChooseState
        {
            get { return chooseState; }
            set { chooseState = value; NotifyPropertyChanged("ChooseState"); }
        }
        public bool ScanState
        {
            get { return scanState; }
            set { scanState = value; NotifyPropertyChanged("ScanState"); }
        }

        public bool CleanState
        {
            get { return cleanState; }
            set { cleanState = value; NotifyPropertyChanged("CleanState"); }
        }
        // Whether to create restore point
        public bool FlagRestorePoint
        {
            get { return flagRestorePoint; }
            set 
            {
                flagRestorePoint = value;
                NotifyPropertyChanged("FlagRestorePoint");
            }
        }

        // Whether to Backup Registry 
        public bool FlagRegBackup
        {
            get { return flagRegBackup; }
            set { flagRegBackup = value; NotifyPropertyChanged("FlagRegBackup"); }
        }

        // Select all Flag
        public bool FlagSelectAll
        {
            get { return flagSelectAll; }
            set
            {
                // Applies to both lists. Results holds the copies made by the scan worker, not the
                // objects in Scanners, so each list is set separately.
                flagSelectAll = value;
                if (flagSelectAll)
                {
                    foreach (ScannerModel model in Scanners)
                    {
                        model.Selected = true;
                    }

                    foreach (ScannerModel model in Results)
                    {
                        model.Selected = true;
                    }
                }
                else
                {
                    foreach (ScannerModel model in Scanners)
                    {
                        model.Selected = false;
                    }

                    foreach (ScannerModel model in Results)
                    {
                        model.Selected = false;
                    }
                }
                NotifyPropertyChanged("FlagSelectAll");
            }
        }
     
        // List of scanners and errors
        public ObservableCollection<ScannerModel> Scanners
        {
            get { return _Scanners; }
        }
        // List of click able clean items
        public ObservableCollection<ScannerModel> Results
        {
            get { return _Results; }
            set { _Results = value; NotifyPropertyChanged("Results"); }
        }
        
        public int TotalError
        {
            get { return _TotalError; }
            set { _TotalError = value; NotifyPropertyChanged("TotalError"); }
        }
        // Display the finished percentage during scanning
        public string Percentage
        {
            get { return _Percentage; }
            set { _Percentage = value; NotifyPropertyChanged("Percentage"); }
        }
        // Display Expanders to true/false
        public bool Expanded
        {
            get { return _Expanded; }
            // True shows "Details" in the header and false shows "Overview". The constructor opens
            // the panel, a start sets it true, and a stop or a finished scan sets it false.
            set { _Expanded = value;
                
                // dispay text accordingly in the expander header
            if (_Expanded)
                {
                    ExpanderHeader = "Details";
                }
                else
                {
                    ExpanderHeader = "Overview";
                }
                
                NotifyPropertyChanged("Expanded");
            }
        }
        // Expander header text to dipslay
        public string ExpanderHeader
        {
            get { return _ExpanderHeader; }
            set { _ExpanderHeader = value; NotifyPropertyChanged("ExpanderHeader"); }
        }


        public string BtnscanTitle
        {
            get { return btnscanTitle; }
            set { btnscanTitle = value; NotifyPropertyChanged("BtnscanTitle"); }
        }

        public string BtncleanTitle
        {
            get { return btncleanTitle; }
            set { btncleanTitle = value; NotifyPropertyChanged("BtncleanTitle"); }
        }

        // Error Image/icon to control when error while scanning
        public string ErrorImage
        {
            get { return _ErrorImage; }
            set { _ErrorImage = value; NotifyPropertyChanged("ErrorImage"); }
        }

        // Scanning A flag to show if it has any error
        public bool hasError
        {
            get { return _hasError; }
            set { 
                _hasError = value;
                NoError = !value;
                NotifyPropertyChanged("hasError"); 
            }
        }
        // whether Processing or finished 
        public bool Processing
        {
            get { return processing; }
            set { processing = value; NotifyPropertyChanged("Processing"); }
        }

        // Command for Scan start/stop
        public SimpleCommand Scan
        {
            get { return scan; }
        }

        private void ExecuteScan(object o)
        {
            // Any text other than scan or stop, ignoring case, does nothing.
            string s = o as string;
            // if scan is pressed
            if (s.ToLower() == "scan")
            {
                RegScanning = true;
            }
            else if (s.ToLower() == "stop") // if process stopped
            {
                RegScanning = false;
            }
        }

        public bool RegScanning
        {
            get { return regScanning; }
            set
            {
                // True starts a scan only when neither worker is busy and checkSelected finds a
                // selected scanner; with no selection it shows a message instead. False requests
                // cancellation, which DoWork sees only between scanners. The completion handler
                // also sets false, which reaches CancelAsync on a finished worker; RunWorkerAsync
                // clears that pending flag on the next start.
                regScanning = value;
               

                if (regScanning)
                {
          
                    if (!regScannerWorker.IsBusy && !regCleanerWorker.IsBusy)
                    {
                            if (checkSelected())
                            {
                                // Change button title and run worker 
                                BtnscanTitle = "Stop";
                                Processing = true;
                                ChooseState = false;
                                ScanState = true;
                                CleanState = false;
                                regScannerWorker.RunWorkerAsync();
                                Expanded = value;
                            }
                            else
                            {
                                System.Windows.MessageBox.Show("Please Select scanners!", "DorsaRel 2011", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            }
                    }
                }
                else
                {
                    // Change button title and cancel worker
                    BtnscanTitle = "Scan";
                    Expanded = value;
                    regScannerWorker.CancelAsync();      
                }
                NotifyPropertyChanged("RegScanning");
            }
        }

        // Clean Command
        public SimpleCommand Clean
        {
            get { return clean; }
        }

        private void ExecuteClean(object o)
        {
            // Shows a licence message only; it does not set RegCleaning, so this command never
            // starts the cleaner worker.
            System.Windows.MessageBox.Show("Purchase Licence Version to perform Clean Operation!", "DorsaRel 2011", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
        }

        public bool RegCleaning
        {
            get { return regCleaning; }
            set
            {
                // Same pattern as RegScanning but for the cleaner worker, gated on
                // checkSelectedToclean finding a selected error.
                regCleaning = value;

                if (regCleaning)
                {
                   
                        if (!regScannerWorker.IsBusy && !regCleanerWorker.IsBusy)
                        {
                            if (checkSelectedToclean())
                            {   
                                // Change button title and run worker 
                                BtncleanTitle = "Stop";
                                Processing = true;
                                Percentage = "Please wait..";
                                ChooseState = false;
                                ScanState = false;
                                CleanState = true;
                                regCleanerWorker.RunWorkerAsync();
                                Expanded = value;
                            }
                            else
                            {
                                System.Windows.MessageBox.Show("No items to clean!", "DorsaRel 2011", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                            }
                        }
                }
                else
                {
                    BtncleanTitle = "Clean";
                    Expanded = value;
                    regCleanerWorker.CancelAsync();
                }
                NotifyPropertyChanged("RegCleaning");
            }
        }
        #endregion

        #region --- Ctors and Overrides ---
        // Register 
        public RegScannerViewModel()
        {
            //register Factory
            ViewModelFactory.Init(this, "scanner");

            // setup for scanning and cleaning worker setup
            Processing = false;
            // Setting Expanded also sets ExpanderHeader to "Details".
            Expanded = true;
            BtnscanTitle = "Scan";
            BtncleanTitle = "Clean";

            ChooseState = true;
            ScanState = false;
            CleanState = false;
      
            // A failure while building scanners or workers is logged and construction continues;
            // the commands below are still created.
            try
            {
                // Create Scanners
                createScanners();
                // Setup scanner worker
                SetupScannerScanWorker();
                // Setup cleanner worker
                SetupScannerCleanWorker();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Scanning flag is toggled here
            this.scan = new SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteScan(x)
            };
            // Cleaning flag is toggled here
            this.clean = new SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteClean(x)
            };
        }
        #endregion

        #region ---Methods ---
     
        private void createScanners()
        {
            // One ScannerModel per scanner, in the order ScannerManager returns them.
            foreach (BaseScanner scanner in ScannerManager.GetInstance().GetScanners())
            {
                _Scanners.Add(new ScannerModel(scanner));
            }
        }
        // Automatically scan all 
        public void AutoScan()
        {
            // Selecting every scanner lets the RegScanning setter pass checkSelected.
            foreach (ScannerModel model in _Scanners)
            {
                model.Selected = true;
            }  
            
            // Starting goes through the setter's checks; the block below runs the worker only if
            // it is still idle afterwards.
            RegScanning = true;

            if (!regScannerWorker.IsBusy && !regCleanerWorker.IsBusy)
            {
                    BtnscanTitle = "Stop";
                    Processing = true;
                    regScannerWorker.RunWorkerAsync();
                    
                    Expanded = true;
            }
        
        }

        // setup Scanner worker
        private void SetupScannerScanWorker()
        {
            regScannerWorker = new BackgroundWorker();
            regScannerWorker.DoWork += new DoWorkEventHandler(regScannerWorker_DoWork);
            // Cancellation must be enabled, or the CancelAsync call in RegScanning would throw
            // InvalidOperationException.
            regScannerWorker.WorkerSupportsCancellation = true;
            regScannerWorker.WorkerReportsProgress = true;
            regScannerWorker.ProgressChanged += new ProgressChangedEventHandler(regScannerWorker_ProgressChanged);
            regScannerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(regScannerWorker_RunWorkerCompleted);
        }

        private void regScannerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Processing = false;
            BtnscanTitle = "Scan";
            // Resets the flag through the setter, which also collapses the panel and calls
            // CancelAsync on the finished worker.
            RegScanning = false;

            // if cancelled
            if (e.Cancelled)
            {
                // Cancelled: back to choosing. Totals come from the live Scanners, which keep
                // whatever the scanners that already ran found.
                ChooseState = true;
                ScanState = false;
                CleanState = false;

                updatescanners();
               
            }
            else if (e.Error != null)
            {
                // An error is only logged; Results and the totals keep their previous values, and
                // the stage flags stay as the start set them.
                Console.WriteLine(e.Error.Message);
            }
            else
            {
                 // create Collections for scanners
                DispatcherNotifiedObservableCollection<ScannerModel> tempModel = (DispatcherNotifiedObservableCollection<ScannerModel>)e.Result;
               
                //clear result/cleaners
                Results.Clear();
                
                // Only copies with at least one error become clickable clean items; Results is
                // cleared first, so a rescan replaces the list.
                foreach (ScannerModel model in tempModel)
                {
                    if (model.Errorcount > 0)
                    {
                        //add items to cleaners
                        Results.Add(model);
                    }
                }
                {
                    // update main view screen , pass info to Updata   
                    List<BaseScanner> baselist = new List<BaseScanner>();
                    // Every copy, with or without errors, goes to the dashboard.
                    foreach (ScannerModel model in tempModel)
                    {
                        baselist.Add(model.BaseScanner);
                    }

                    DashboardManager.GetInstance().UpdateRegScaningViewer(baselist);

                    // update in scanner page (global)
                    updatescanners();

                }
              
            }
        }
    
        private void regScannerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Example: a progress of 66 shows "Please wait..66%".
            Percentage = "Please wait.." + e.ProgressPercentage.ToString() + "%";
        }

        private void regScannerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // create background result ScannerModel
            var result = new DispatcherNotifiedObservableCollection<ScannerModel>();

            // Get Total selected item;
            int size = 0;
            // Every model is reset, selected or not, so unselected scanners show no old errors
            // after the scan.
            foreach (ScannerModel model in Scanners)
            {
                // reset
                model.reset();
                // added
                if (model.Selected)
                {
                    size++;
                }
            }
            
            {
                int i = 1;
                // Integer step: with 3 selected scanners j is 33 and the reports are 33, 66 and
                // 99; with 7, j is 14 and the last report is 98. When the scan is started through
                // RegScanning, size is at least 1, because checkSelected requires a selected
                // scanner.
                int j = 100 / size;
                foreach (ScannerModel model in Scanners)
                {
                    if (model.Selected)
                    {
                        // Checked before each selected scanner. On cancel the rest are skipped and
                        // the copies below are still made, but the completion handler takes the
                        // Cancelled branch and does not read Result.
                        if (regScannerWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                      
                        try
                        {
                            // load up error Length when adding 
                            model.Scan();
                            // Adds one second per scanned model.
                            System.Threading.Thread.Sleep(1000);

                            // i grows only after a successful scan. Example: with 3 selected and
                            // the second one throwing, the reports are 33 and 66.
                            regScannerWorker.ReportProgress(i * j);
                            i++;
                        }
                        catch (Exception ex)
                        {
                            RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(ex);
                        }
                    }
                }

                // collect a copy of each scanner
                foreach (ScannerModel model in Scanners)
                {
                    // A null copy is left out of the result.
                    ScannerModel tempModel = model.GetCopy();
                    if (tempModel != null)
                    {
                        result.Add(tempModel);
                    }
                }
                e.Result = result;
            }
        }

        /// <summary>
        /// Sums Errorcount over the live Scanners, not the copies in Results, and sets hasError,
        /// which also sets NoError. ErrorImage is set only when errors exist and stays as it was
        /// when the total drops to zero.
        /// </summary>
        private void updatescanners()
        {
            int totalerrror = 0;
            foreach (ScannerModel model in this.Scanners)
            {
                totalerrror += model.Errorcount;
            }
            TotalError = totalerrror;
            //if has error
            if (totalerrror > 0)
            {
                ErrorImage = "/GarbeZo;component/Images/err.png";
                hasError = true;
            }
            else
            {
                hasError = false;
            }
        }

        // setup Cleaner worker
        private void SetupScannerCleanWorker()
        {
            regCleanerWorker = new BackgroundWorker();
            regCleanerWorker.DoWork += new DoWorkEventHandler(regCleanerWorker_DoWork);
            // Cancellation is enabled for the CancelAsync call in RegCleaning.
            regCleanerWorker.WorkerSupportsCancellation = true;
            regCleanerWorker.WorkerReportsProgress = true;
            regCleanerWorker.ProgressChanged += new ProgressChangedEventHandler(regCleanerWorker_ProgressChanged);
            regCleanerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(regCleanerWorker_RunWorkerCompleted);
        }

        private void regCleanerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void regCleanerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void regCleanerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
           
        }
            
        //Check if selected any scanners?
        private bool checkSelected()
        {
            // Returns true at the first selected scanner; an empty list gives false.
            foreach (ScannerModel model in _Scanners)
            {
                if (model.Selected)
                {
                    return true;
                }
            }
            return false;
        }

        //Check if selected any items to clean?
        private bool checkSelectedToclean()
        {
            //if true
            foreach (ScannerModel model in _Scanners)
            {
                // Returns true at the first selected ErrorModel in any scanner's Errors; scanners
                // with no errors add nothing.
                foreach (ErrorModel error in model.Errors)
                {
                    if (error.Selected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts ErrorModel entries, whereas updatescanners sums each model's Errorcount.
        /// </summary>
        private int geterrorcount()
        {
            int size = 0;
            foreach (ScannerModel model in _Scanners)
            {
                size += model.Errors.Count;
            }

            return size; 
        }
        #endregion
    }
}

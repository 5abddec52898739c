/*
 * Backs a one-click maintenance screen with three rows for cleaning, registry scanning and
 * compacting. Each row is a ClickoneModel held both in the bound Jobsmodels list and in
 * jobmodelList under "cleaner", "scanner" or "compact". The constructor gives the three job
 * objects this instance and fills each job's list from the cleaner, scanner and compact manager
 * singletons. The public Update methods append text to ConsoleInformation or mark a row finished
 * by its key, and the Start command only shows a licence message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RegCoreLib.Cleaner;
using RegCoreLib.RegCleaner;
using RegCoreLib.RegCompact;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace DorsaRel.ViewModels
{
    public class OneClickViewModel : UtiFramework.ViewModelBase
    {
        private BackgroundWorker bgworker = new BackgroundWorker();
        /// <summary>
        /// Maps each key to the same row instance held in jobsmodels, so UpdateFinish can change a
        /// shown row's Status by name.
        /// </summary>
        Dictionary<string, DorsaRel.Models.ClickoneModel> jobmodelList = new Dictionary<string, Models.ClickoneModel>();
        private string _Percentage = "Please Wait!";
        private bool flagRestorePoint = true;
        private UtiFramework.SimpleCommand _start;
        private string clickonetext;
        private bool processing;        
        private ObservableCollection<DorsaRel.Models.ClickoneModel> jobsmodels = new ObservableCollection<DorsaRel.Models.ClickoneModel>();

        //One Click Jobs
        DorsaRel.Jobs.CleanerOneClickJob cleanJob = new DorsaRel.Jobs.CleanerOneClickJob();
        DorsaRel.Jobs.ScannerOnceClickJob scanJob = new DorsaRel.Jobs.ScannerOnceClickJob();
        DorsaRel.Jobs.CompactOneClickJob compactJob = new DorsaRel.Jobs.CompactOneClickJob();

        public OneClickViewModel()
        {
            DorsaRel.Services.ViewModelFactory.Init(this, "clickone");
            // Each job receives this view model through the ViewModelBase property that
            // AbstractJob defines.
            cleanJob.ViewModelBase = this;
            scanJob.ViewModelBase = this;
            compactJob.ViewModelBase = this;

           
            try
            {
                // Each Init method replaces the job's list with a new one filled from its manager
                // singleton, in the order the manager returns items.
                InitCleanJob();
                InitscannerJobList();
                InitCompactJobList();
                setupBackgroundWorker();
            }
            catch (Exception)
            {


            }

            // Each row starts with the exclamation image as Status, which UpdateFinish swaps for
            // the tip image. The image strings are WPF pack URIs into a referenced assembly's
            // Images folder.
            DorsaRel.Models.ClickoneModel cleanerRow = new Models.ClickoneModel();
            cleanerRow.Name = "Clean System";
            cleanerRow.Img_source = "/GarbeZo;component/Images/Window Search.png";
            cleanerRow.Status = "/GarbeZo;component/Images/exclamation point.png";
            jobsmodels.Add(cleanerRow);
            // Dictionary.Add throws ArgumentException on a repeated key, so each row needs its own
            // key.
            jobmodelList.Add("cleaner", cleanerRow);


            DorsaRel.Models.ClickoneModel scannerRow = new Models.ClickoneModel();
            scannerRow.Name = "Fix Registry Errors";
            scannerRow.Img_source = "/GarbeZo;component/Images/Display Search.png";
            scannerRow.Status = "/GarbeZo;component/Images/exclamation point.png";
            jobsmodels.Add(scannerRow);
            jobmodelList.Add("scanner", scannerRow);


            DorsaRel.Models.ClickoneModel compactRow = new Models.ClickoneModel();
            compactRow.Name = "Compact Registry";
            compactRow.Img_source = "/GarbeZo;component/Images/Folder 1 Windows.png";
            compactRow.Status = "/GarbeZo;component/Images/exclamation point.png";
            jobsmodels.Add(compactRow);
            jobmodelList.Add("compact", compactRow);


            //'Start' Command
            _start = new UtiFramework.SimpleCommand()
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => ExecuteStart()
            };

        }

        private void setupBackgroundWorker()
        {
            bgworker.DoWork += new DoWorkEventHandler(bgworker_DoWork);
            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
        }

        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        void bgworker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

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

        public bool FlagRestorePoint
        {
            get
            {
                return flagRestorePoint;
            }
            set
            {
                flagRestorePoint = value;
                base.NotifyPropertyChanged("FlagRestorePoint");
            }
        }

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

        public ObservableCollection<DorsaRel.Models.ClickoneModel> Jobsmodels
        {
            get
            {
                return jobsmodels;
            }
        }

        //Start Command
        public UtiFramework.SimpleCommand Start
        {
            get
            {
                return _start;
            }
        }

        /// <summary>
        /// Shows only the licence message; the jobs prepared in the constructor are not run from
        /// here.
        /// </summary>
        public void ExecuteStart()
        {
            MessageBox.Show("Purchase Licence Version to perform One Click Operation!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        public string ClickOneText
        {
            get
            {
                return clickonetext;
            }
            set
            {
                clickonetext = "This feature needs just one click and it scans and cleans automatically.";
                base.NotifyPropertyChanged("ClickOneText");
            }
        }

        private string consoleInformation = "";
        public string ConsoleInformation
        {
            get
            {
                return consoleInformation;
            }
            set
            {
                if (value == null)
                {
                    consoleInformation = "";
                    return;
                }
                consoleInformation = value;
                base.NotifyPropertyChanged("ConsoleInformation");

            }
        }

        #region Init One Click Job Stuffs

        //Cleaner
        private void InitCleanJob()
        {
            cleanJob.CleanerStrategyArray = new List<BaseCleanerStrategy>();
            // Every strategy of every cleanable application lands in one flat list.
            foreach (string application in CleanerManager.GetInstance().GetCleanableApplication())
            {
                CreateCleaners(application);
            }
        }

        /// <summary>
        /// Appends to the list InitCleanJob creates, so it must not run before InitCleanJob.
        /// </summary>
        public void CreateCleaners(string app)
        {
            foreach (BaseCleanerStrategy strategy in CleanerManager.GetInstance().GetStrategies(app))
            {
                cleanJob.CleanerStrategyArray.Add(strategy);
            }
        }

        private void InitscannerJobList()
        {
            scanJob.Scanners = new List<DorsaRel.Models.ScannerModel>();
            foreach (BaseScanner scanner in ScannerManager.GetInstance().GetScanners())
            {
                // Each BaseScanner is wrapped in a ScannerModel for the scanner job.
                scanJob.Scanners.Add(new DorsaRel.Models.ScannerModel() { BaseScanner = scanner });
            }
        }

        private void InitCompactJobList()
        {
            compactJob.CompactModels = new List<DorsaRel.Models.CompactModel>();
            foreach (CompactKey key in CompactManager.GetInstance().GetCompactKeys())
            {
                compactJob.CompactModels.Add(new DorsaRel.Models.CompactModel() { CompactKey = key });
            }
        }

        /// <summary>
        /// Appends obj's text and a CRLF, so the text only grows and each call raises one
        /// ConsoleInformation change. A null obj throws NullReferenceException.
        /// </summary>
        public void UpdateConsole(object obj)
        {
            ConsoleInformation = ConsoleInformation + obj.ToString() + "\r\n";
        }

        #endregion

        #region UpdateUI

        public void updateScanner(BaseScanner scanner)
        {
            string scannerName = scanner.Name;
            string numOfError = scanner.ErrorList.Count.ToString();
            // Writes to standard output, not ConsoleInformation, with no separator, so a scanner
            // "S" with 3 errors prints "S3".
            System.Console.WriteLine(scannerName + numOfError);
        }

        public void UpdateConsoleWithCleanerScanning(BaseCleanerStrategy strategy, string information)
        {
            // For example, "Scanning", an application "App" and 12 entries give "Scanning
            // App------------- 12".
            ConsoleInformation = ConsoleInformation + information + " " + strategy.ApplicationName + "------------- " + strategy.FileInfoDictionary.Count + "\r\n";
        }

        public void UpdateConsoleWithCleanerDeleting(BaseCleanerStrategy strategy, string information)
        {
            ConsoleInformation = ConsoleInformation + information + " " + strategy.ApplicationName + "\r\n";
        }

        public void UpdateConsoleWithScannerScanning(Models.ScannerModel scanner, string information)
        {
            ConsoleInformation = ConsoleInformation + information + " " + scanner.BaseScanner.Name + "------------- " + scanner.Errorcount + "\r\n";
        }

        /// <summary>
        /// Three separate assignments append the name line plus before and after sizes, raising
        /// three change notifications.
        /// </summary>
        public void UpdateConsoleWithCompactAnalyzing(Models.CompactModel compact, string information)
        {
            ConsoleInformation = ConsoleInformation + information + " " + compact.CompactKey.Name + "\r\n";
            ConsoleInformation = ConsoleInformation + "------Before Compact:" + compact.CompactKey.Sizebefore + "\r\n";
            ConsoleInformation = ConsoleInformation + "------After Compact:" + compact.CompactKey.Sizeafter + "\r\n";
        }

        public void UpdateConsoleWithCompactCompacting(Models.CompactModel compact, string information)
        {
            ConsoleInformation = ConsoleInformation + information + " " + compact.CompactKey.Name + "compacted successfully." + "\r\n";
        }

        /// <summary>
        /// An unknown job name raises KeyNotFoundException, which the empty catch absorbs, so the
        /// call then changes nothing.
        /// </summary>
        public void UpdateFinish(string jobName)
        {
            try
            {
                DorsaRel.Models.ClickoneModel model = jobmodelList[jobName];
                model.Status = "/GarbeZo;component/Images/tip.png";
            }
            catch(Exception)
            {

            }
        }
        #endregion
    }
}

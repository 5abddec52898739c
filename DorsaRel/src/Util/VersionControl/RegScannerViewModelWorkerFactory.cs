/*
 * Builds and caches a BackgroundWorker that calls Delete on each ScannerModel held by a
 * RegScannerViewModel. Its work handler prepares one Backup, then passes it and the view model's
 * FlagRegBackup to every scanner in turn. It reports progress after each successful delete, and
 * that progress is shown as a percentage string on the view model. The completion handler is
 * empty, so nothing is reset when the run ends.
 */
using System;
using System.Windows.Threading;
using System.ComponentModel;
using DorsaRel.Models;
using RegCoreLib.Backup;
using DorsaRel.ViewModels;

namespace DorsaRel.Util.VersionControl
{
    public class RegScannerViewModelWorkerFactory
    {
        private RegScannerViewModel regScannerViewModel;
        private BackgroundWorker regCleanerWorker;
        public RegScannerViewModelWorkerFactory(RegScannerViewModel model)
        { 
            regScannerViewModel = model;
        }

        /// <summary>
        /// Lazily created and reused, so handlers are attached only once across calls.
        /// </summary>
        public BackgroundWorker CreateScannerCleanWorker() {
            if(regCleanerWorker == null){
                 regCleanerWorker = new BackgroundWorker();
                regCleanerWorker.DoWork += new DoWorkEventHandler(regCleanerWorker_DoWork);
                regCleanerWorker.WorkerSupportsCancellation = true;
                regCleanerWorker.WorkerReportsProgress = true;
                regCleanerWorker.ProgressChanged += new ProgressChangedEventHandler(regCleanerWorker_ProgressChanged);
                regCleanerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(regCleanerWorker_RunWorkerCompleted);
            }
            return regCleanerWorker;
        }

        


        void regCleanerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
 
            
            
           
        }

        void regCleanerWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // For example, a ProgressPercentage of 66 shows "Please wait..66%".
            regScannerViewModel.Percentage = "Please wait.." + e.ProgressPercentage.ToString() + "%";
        }

        void regCleanerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Backup back = new Backup();
            // Prepared once before the loop, and the same Backup instance is handed to every
            // scanner's Delete.
            back.prepareToBackup();

            int CleanerModelsCount = regScannerViewModel.Scanners.Count;
            // Uses integer division: with 3 scanners each step is 33, so the last report is 99,
            // not 100. With 0 scanners this throws DivideByZeroException. With more than 100
            // scanners the step is 0.
            int _progressPercentage = 100 / CleanerModelsCount;
            int count = 1;

            foreach (ScannerModel scanner in regScannerViewModel.Scanners)
            {
                // Checked before each scanner, so a cancel takes effect between deletions, never
                // in the middle of one.
                if (regCleanerWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    try
                    {
                        scanner.Delete(back, regScannerViewModel.FlagRegBackup);
                        // count advances only for scanners whose Delete succeeded, so each failure
                        // lowers every later report by one step.
                        regCleanerWorker.ReportProgress(count * _progressPercentage);
                        count++;
                    }
                    catch (Exception exep)
                    {
                        // A failing scanner is written to the console and the loop moves on to the
                        // next one.
                        Console.WriteLine(exep.Message);
                    }
                }
            }

          
            

        }

    }

                
}

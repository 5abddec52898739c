/*
 * Builds and caches a BackgroundWorker for the cleaner screen's remove action. The work handler is
 * empty, so once started the worker completes at once. Its completion handler then sets the
 * CleanerViewModel to not scanning and not removing, with choosing enabled, cleaning disabled and
 * the button title "Clean". It also shows a warning box saying that a purchased licence is needed
 * to clean.
 */
using System;
using System.ComponentModel;
using DorsaRel.ViewModels;
using System.Windows;

namespace DorsaRel.Util.VersionControl
{
    public class CleanerViewModelWorkerFactory
    {
        private BackgroundWorker cleanerRemoverWorker;
        private CleanerViewModel cleanerViewModel;

        public CleanerViewModelWorkerFactory(CleanerViewModel model) { 
            this.cleanerViewModel = model;
        }

        /// <summary>
        /// Creates the worker on the first call and returns the same instance afterwards, so the
        /// handlers are attached once only. Cancellation and progress reporting are enabled, and
        /// nothing here starts the worker.
        /// </summary>
        public BackgroundWorker CreateCleanerRemoverWorker() {
            if (cleanerRemoverWorker == null)
            {
                cleanerRemoverWorker = new BackgroundWorker();
                cleanerRemoverWorker.DoWork += new DoWorkEventHandler(CleanerRemovingWorkerDoWork);
                cleanerRemoverWorker.WorkerSupportsCancellation = true;
                cleanerRemoverWorker.WorkerReportsProgress = true;
                cleanerRemoverWorker.ProgressChanged += new ProgressChangedEventHandler(CleanerRemovingWorkerProgressChanged);
                cleanerRemoverWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CleanerRemovingWorkerCompleted);
            
            }
            return cleanerRemoverWorker;
        }


        void CleanerRemovingWorkerDoWork(object sender, DoWorkEventArgs e)
        {

        }

        void CleanerRemovingWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it when that thread has a
        /// synchronization context, such as the WPF UI thread. That is where these view model
        /// setters and the MessageBox run.
        /// </summary>
        void CleanerRemovingWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cleanerViewModel.Scanning = false;
            cleanerViewModel.BtndeleteTitle = "Clean";
            cleanerViewModel.CleanerRemoving = false;
            cleanerViewModel.ScanState = false;
            cleanerViewModel.ChooseState = true;
            cleanerViewModel.CleanState = false;
            System.Windows.MessageBox.Show("Purchased Licence Version to perform Clean Operation!", "DorsaRel 2011", MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
            
            
           
        }
    }
}

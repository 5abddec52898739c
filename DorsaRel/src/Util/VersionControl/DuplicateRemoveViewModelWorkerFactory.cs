/*
 * Builds and keeps one BackgroundWorker that deletes the files selected in a
 * DuplicateRemoveViewModel and then resets that view model. CrateDuplicateCleanWorker creates the
 * worker on its first call and returns the same instance afterwards; starting it is left to the
 * caller. On the worker thread, each selected subcategory's CategoryName is passed to File.Delete
 * as a path, and any failure is written to the console before the loop moves on. When the work
 * ends, the completion handler clears the categories, resets the processing and cleaning flags and
 * restores the button title.
 */
using System;
using System.ComponentModel;
using DorsaRel.ViewModels;

namespace DorsaRel.Util.VersionControl
{
    public class DuplicateRemoveViewModelWorkerFactory
    {
        /// <summary>
        /// Shared by both handlers: DoWork reads its Categories, and the completion handler clears
        /// them and resets its flags.
        /// </summary>
        private DuplicateRemoveViewModel duplicateRemoveViewModel;

        private BackgroundWorker dupCleanerWorker;

        public DuplicateRemoveViewModelWorkerFactory(DuplicateRemoveViewModel model)
        {
            this.duplicateRemoveViewModel = model;
        }

        public BackgroundWorker CrateDuplicateCleanWorker() { 
            
                // Lazy creation means later calls return the same worker, so DoWork and the
                // completion handler are attached only once.
                if (this.dupCleanerWorker == null)
                {
                    this.dupCleanerWorker = new BackgroundWorker();
                    this.dupCleanerWorker.DoWork += new DoWorkEventHandler(dupCleanerWorker_DoWork);
                    // Cancellation is honoured because DoWork polls CancellationPending before
                    // each deletion.
                    this.dupCleanerWorker.WorkerSupportsCancellation = true;
                    this.dupCleanerWorker.WorkerReportsProgress = true;
                    this.dupCleanerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dupCleanerWorker_RunWorkerCompleted);
                }
                return this.dupCleanerWorker;
        }

        void dupCleanerWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the work ends, whether it finished or was cancelled, so the list stops
            // showing entries whose files may already be gone.
            this.duplicateRemoveViewModel.Categories.Clear();

            this.duplicateRemoveViewModel.Processing = false;

            this.duplicateRemoveViewModel.DupCleaning = false;

            this.duplicateRemoveViewModel.BtncleanTitle = "Clean";
        }

        void dupCleanerWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (var category in this.duplicateRemoveViewModel.Categories)
            {
                foreach (var subCategory in category.SubCategories)
                {
                    if (subCategory.Selected)
                    {
                        // Checked before each selected deletion; setting e.Cancel makes the run
                        // report as cancelled.
                        if (this.dupCleanerWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        try
                        {
                            // CategoryName is used as the file path. File.Delete does nothing for
                            // a missing file and throws for locked or protected ones, which the
                            // catch below absorbs.
                            System.IO.File.Delete(subCategory.CategoryName);
                        }
                        catch (Exception ex)
                        {

                            Console.WriteLine(ex.Message);
                        }
                    }
                }
            }

            e.Result = true;
        }
    }
}

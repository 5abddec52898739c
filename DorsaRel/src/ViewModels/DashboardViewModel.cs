/*
 * Builds the dashboard. It registers itself under "dashboard" and adds the two job rows. It reads
 * the error count from the last scan DashboardManager stored, then starts UpdateJob on a
 * BackgroundWorker. UpdateStatus shows the checking text until updateUpdate is called, and
 * DashboardManager calls updateRegScanning again after later scans.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using RegCoreLib.RegCleaner;
using UtiFramework;
using DorsaRel.Jobs;
using DorsaRel.Models;
using DorsaRel.Services;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Dashboard: the job rows that lead to the cleaner and compact screens, the last registry
    /// scan's error count, and the result of the update check it runs on a worker.
    /// </summary>
    public class DashboardViewModel : ViewModelBase
    {
        private ObservableCollection<AbstractJobModel> jobs = new ObservableCollection<AbstractJobModel>();
        private UpdateJob updateJob = new UpdateJob();
        private BackgroundWorker updateWorker = new BackgroundWorker();
        private string updateStatus = "Checking for updates..";
        private int regErrors;

        public DashboardViewModel()
        {
            // Registered first so that DashboardManager.UpdateRegScaningViewer can find this
            // instance while the rest of the constructor runs.
            ViewModelFactory.Init(this, "dashboard");
            jobs.Add(new CleanerJobModel() { Jobname = "Clean System" });
            jobs.Add(new RegDefragJobModel() { Jobname = "Compact Registry" });
            // Before any scan the stored list is empty, so RegErrors starts at 0.
            updateRegScanning(DashboardManager.GetInstance().RegScanResults);

            // The job is given this view model before the worker starts, so it has somewhere to
            // report its result. process runs on a worker thread.
            updateJob.ViewModelBase = this;
            updateWorker.DoWork += (s, e) => updateJob.process();
            updateWorker.RunWorkerAsync();
        }

        public ObservableCollection<AbstractJobModel> Jobs
        {
            get { return jobs; }
        }

        public string UpdateStatus
        {
            get { return updateStatus; }
            set { updateStatus = value; NotifyPropertyChanged("UpdateStatus"); }
        }

        public int RegErrors
        {
            get { return regErrors; }
            set { regErrors = value; NotifyPropertyChanged("RegErrors"); }
        }

        public void updateUpdate(bool status)
        {
            UpdateStatus = status ? "A newer version is available." : "This is the latest version.";
        }

        public void updateRegScanning(List<BaseScanner> scanners)
        {
            int count = 0;
            // Sums the error lists of all scanners. For example, scanners with 3 and 5 errors give
            // RegErrors 8.
            foreach (BaseScanner scanner in scanners)
            {
                count += scanner.ErrorList.Count;
            }
            RegErrors = count;
        }
    }
}

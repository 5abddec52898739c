/*
 * Analysis runs off the calling thread: analyzeCmdExecute sets the three flags and starts the
 * worker, DoWork analyses each key from the CompactManager singleton into a local list, and the
 * completed handler copies that list into CompactList and resets the flags. BackgroundWorker
 * raises RunWorkerCompleted on the thread that called RunWorkerAsync when that thread has a
 * synchronization context, as a WPF command's thread does. So CompactList is changed only in the
 * completed handler, never in DoWork. The worker is created once and reused for every run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using RegCoreLib.RegCompact;
using UtiFramework;
using DorsaRel.Models;
using DorsaRel.Services;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Registry compact screen: Analyze lists the hives of CompactManager and analyses each on a
    /// worker; Compact is the licensed edition's.
    /// </summary>
    public class RegCompactViewModel : ViewModelBase
    {
        /// <summary>
        /// True only between the start of a run and its completion.
        /// </summary>
        private bool scanning = false;
        /// <summary>
        /// False while a run is in progress and true otherwise, starting true.
        /// </summary>
        private bool scanState = true;
        /// <summary>
        /// Starts false, turns false when a run starts, and after a run is true only if the run
        /// produced at least one entry.
        /// </summary>
        private bool cleanState = false;
        private ObservableCollection<CompactModel> compactList = new ObservableCollection<CompactModel>();
        /// <summary>
        /// One worker for the lifetime of the view model; a second RunWorkerAsync while it is busy
        /// would throw InvalidOperationException.
        /// </summary>
        private BackgroundWorker analyzeWorker = new BackgroundWorker();
        private SimpleCommand analyze;
        private SimpleCommand compact;

        public RegCompactViewModel()
        {
            ViewModelFactory.Init(this, "defrag");
            analyzeWorker.DoWork += new DoWorkEventHandler(analyzeWorker_DoWork);
            analyzeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(analyzeWorker_RunWorkerCompleted);
            // CanExecute is always true, so a repeated click is filtered by the IsBusy check
            // inside analyzeCmdExecute rather than by disabling the command.
            analyze = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => analyzeCmdExecute() };
            compact = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => compactCmdExecute() };
        }

        public bool Scanning
        {
            get { return scanning; }
            set { scanning = value; NotifyPropertyChanged("Scanning"); }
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

        public ObservableCollection<CompactModel> CompactList
        {
            get { return compactList; }
        }

        public SimpleCommand Analyze
        {
            get { return analyze; }
        }

        public SimpleCommand Compact
        {
            get { return compact; }
        }

        /// <summary>
        /// Does nothing while an analysis runs.
        /// </summary>
        public void analyzeCmdExecute()
        {
            // Guards against the InvalidOperationException that RunWorkerAsync throws on a busy
            // worker.
            if (analyzeWorker.IsBusy)
            {
                return;
            }
            // Flags change before the worker starts, so a bound view already shows the running
            // state when DoWork begins.
            Scanning = true;
            ScanState = false;
            CleanState = false;
            analyzeWorker.RunWorkerAsync();
        }

        private void compactCmdExecute()
        {
            MessageBox.Show("Purchase Licence Version to perform Compact Operation!", "DorsaRel 2011", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void analyzeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<CompactModel> result = new List<CompactModel>();
            foreach (CompactKey key in CompactManager.GetInstance().GetCompactKeys())
            {
                try
                {
                    // A key whose analysis throws is only written to the console and is still
                    // added below, so the result holds one entry per key.
                    key.Analyze();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                result.Add(new CompactModel() { CompactKey = key });
            }
            // Handed to the completed handler through e.Result; the local list keeps CompactList
            // untouched on the worker thread.
            e.Result = result;
        }

        private void analyzeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared even when the run failed, so a failed run leaves an empty list.
            compactList.Clear();
            if (e.Error != null)
            {
                Console.WriteLine(e.Error.Message);
            }
            else
            {
                // e.Result is read only when Error is null, because reading Result after a failed
                // DoWork throws.
                foreach (CompactModel model in (List<CompactModel>)e.Result)
                {
                    compactList.Add(model);
                }
            }
            Scanning = false;
            ScanState = true;
            // Three keys give three entries and CleanState true; a failed run leaves zero entries
            // and CleanState false.
            CleanState = compactList.Count > 0;
        }
    }
}

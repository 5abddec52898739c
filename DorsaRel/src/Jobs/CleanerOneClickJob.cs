/*
 * Runs a one-click clean in two passes over a list of cleaner strategies. Every strategy is
 * scanned first, then every strategy deletes, with progress lines written to a OneClickViewModel
 * console before and after each pass. ViewModelBase, inherited from AbstractJob, must be a
 * OneClickViewModel, and CleanerStrategyArray must be set before process runs, or the casts and
 * loops throw. Each UI update goes through Dispatcher.CurrentDispatcher.Invoke, which uses the
 * dispatcher of whichever thread calls process. A strategy that throws during scan or delete is
 * logged and skipped, so the rest still run.
 */
using System;
using System.Collections.Generic;
using DorsaRel.ViewModels;
using System.Windows.Threading;
using RegCoreLib.Cleaner;

namespace DorsaRel.Jobs
{
    class CleanerOneClickJob : AbstractJob
    {
        /// <summary>
        /// Delegate shapes that wrap view model methods for Dispatcher.Invoke; the object array
        /// passed with each one must match its parameters in count and type.
        /// </summary>
        public delegate void UpdateOneClickConsole(string source);
        public delegate void UpdateDashBoard(BaseCleanerStrategy strategy, string source);

        private List<BaseCleanerStrategy> cleanerStrategyArray;

        public List<BaseCleanerStrategy> CleanerStrategyArray
        {
            get { return cleanerStrategyArray; }
            set { cleanerStrategyArray = value; }
        }



        public override void process()
        {
            
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "BEGIN CLEAN SYSTEM ************" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "-Start Scanning Applications" });

            //go through all the cleaners for scanning part
            foreach (BaseCleanerStrategy cs in CleanerStrategyArray)
            {
                try
                {
                    cs.Scan();
                    // Reported only after Scan returns without throwing, so a strategy whose scan
                    // fails is never shown as scanned.
                    Dispatcher.CurrentDispatcher.Invoke(new UpdateDashBoard(((OneClickViewModel)ViewModelBase).UpdateConsoleWithCleanerScanning),
                            new object[] { cs, "Scanning " });
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            // The delete pass starts only after every strategy has had its scan attempt.
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "-Complete Scanning Application" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "-Start Cleaning Applications" });


            //go through all the cleaners for cleaning part
            foreach (BaseCleanerStrategy cs in CleanerStrategyArray)
            {
                try
                {
                    cs.Delete();
                    // As with scanning, a strategy appears as cleaned only if Delete returned
                    // normally.
                    Dispatcher.CurrentDispatcher.Invoke(new UpdateDashBoard(((OneClickViewModel)ViewModelBase).UpdateConsoleWithCleanerDeleting),
                            new object[] { cs, "Cleaning" });
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "-Complete Cleaning Application" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "END CLEAN SYSTEM ************" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateConsole),
                     new object[] { "" });

            // Called last, after the blank separator line, to tell the view model that the run
            // identified as "cleaner" has finished.
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(((OneClickViewModel)ViewModelBase).UpdateFinish),
                     new object[] { "cleaner" });
    
        }
    }
}

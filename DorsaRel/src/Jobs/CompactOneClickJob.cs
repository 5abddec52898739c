/*
 * Runs the one-click registry compaction in two passes over CompactModels. The first pass analyses
 * every hive and reports each one. The second pass compacts only the hives whose analysis set
 * CompactNeed, and reports those. Every console update is a synchronous Invoke on
 * Dispatcher.CurrentDispatcher, using the delegate types declared here. A failure in either pass
 * is logged and the loop goes on with the next hive. The job ends with the END line, a blank line
 * and UpdateFinish("compact").
 */
using System;
using System.Collections.Generic;
using DorsaRel.Models;
using DorsaRel.ViewModels;
using System.Windows.Threading;

namespace DorsaRel.Jobs
{
    /// <summary>
    /// Analyses every registry hive, then compacts those that need it, writing progress to the
    /// one-click console.
    /// </summary>
    class CompactOneClickJob : AbstractJob
    {
        public delegate void UpdateOneClickConsole(string source);
        public delegate void UpdateCompact(CompactModel compact, string source);

        private List<CompactModel> compactModels;

        public List<CompactModel> CompactModels
        {
            get { return compactModels; }
            set { compactModels = value; }
        }

        public override void process()
        {
            // AbstractJob's ViewModelBase must be a OneClickViewModel; any other type throws
            // InvalidCastException before anything is written.
            OneClickViewModel console = (OneClickViewModel)ViewModelBase;
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "BEGIN COMPACT REGISTRY ************" });

            foreach (CompactModel compact in CompactModels)
            {
                try
                {
                    compact.CompactKey.Analyze();
                    // Comes after Analyze, so a hive whose analysis throws gets no Analyzing line.
                    Dispatcher.CurrentDispatcher.Invoke(new UpdateCompact(console.UpdateConsoleWithCompactAnalyzing),
                            new object[] { compact, "Analyzing" });
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            // Analysis must finish for every hive before any compaction starts. A hive whose
            // Analyze threw is still checked here, against whatever CompactNeed already holds.
            foreach (CompactModel compact in CompactModels)
            {
                try
                {
                    if (compact.CompactKey.CompactNeed)
                    {
                        compact.Compact();
                        Dispatcher.CurrentDispatcher.Invoke(new UpdateCompact(console.UpdateConsoleWithCompactCompacting),
                                new object[] { compact, "Compacting" });
                    }
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "END COMPACT REGISTRY ************" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "" });
            // The "compact" argument tells UpdateFinish which job has ended.
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateFinish),
                     new object[] { "compact" });
        }
    }
}

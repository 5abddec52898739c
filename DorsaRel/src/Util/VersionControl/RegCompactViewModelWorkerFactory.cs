/*
 * Builds and holds the background worker that compacts registry entries for a RegCompactViewModel.
 * DoWork calls Compact on each CompactModel whose key reports CompactNeed and logs per-item
 * failures, so the remaining items still run. On completion it resets the view model's Scanning,
 * ScanState and CleanState flags and offers to restart the computer through
 * OSUtility.shutdownWindow.
 */
using System;
using System.ComponentModel;
using RegCoreLib.Utility;
using DorsaRel.Models;
using DorsaRel.ViewModels;
using System.Windows.Forms;

namespace DorsaRel.Util.VersionControl
{
    public class RegCompactViewModelWorkerFactory
    {
        private RegCompactViewModel regCompactViewModel;
        private BackgroundWorker BgWorkerCompact;

        public RegCompactViewModelWorkerFactory(RegCompactViewModel model)
        {
            regCompactViewModel = model;
        }

        public BackgroundWorker CreateCompactWorker()
        {
            // The worker is created once; later calls return the same instance, so its handlers
            // are never attached twice.
            if (BgWorkerCompact == null)
            {
                BgWorkerCompact = new BackgroundWorker();
                BgWorkerCompact.DoWork += new DoWorkEventHandler(BgWorkerCompact_DoWork);
                BgWorkerCompact.ProgressChanged += new ProgressChangedEventHandler(BgWorkerCompact_ProgressChanged);
                BgWorkerCompact.WorkerReportsProgress = true;
                BgWorkerCompact.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkerCompact_RunWorkerCompleted);
            }

            return BgWorkerCompact;
        }

        private void BgWorkerCompact_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs even when items failed, because DoWork catches each item's exception;
            // afterwards only CleanState is left on.
            regCompactViewModel.Scanning = false;
            regCompactViewModel.ScanState = false;
            regCompactViewModel.CleanState = true;

            if (MessageBox.Show("You must restart your computer to affect registry compact.Do you want to restart your computer now?",
                 System.Windows.Forms.Application.ProductName , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                OSUtility.shutdownWindow();
            }
        }

        private void BgWorkerCompact_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void BgWorkerCompact_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (CompactModel instance in regCompactViewModel.CompactList)
            {
                try
                {
                    // Items whose key does not report CompactNeed are skipped; the list is walked
                    // in order.
                    if (instance.CompactKey.CompactNeed)
                    {
                        instance.Compact();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}

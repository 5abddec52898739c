/*
 * Runs the one-click registry fix. Every scanner in Scanners runs first, and each result is
 * reported to the console and handed to console.updateScanner. Then a single Backup is prepared,
 * and each scanner deletes its selected errors into it. Scan and delete failures are logged per
 * scanner and the loop continues. The job closes with the END line, a blank line and
 * UpdateFinish("scanner").
 */
using System;
using System.Collections.Generic;
using DorsaRel.Models;
using DorsaRel.ViewModels;
using System.Windows.Threading;
using RegCoreLib.Backup;

namespace DorsaRel.Jobs
{
    /// <summary>
    /// Runs every registry scanner, then fixes what they found with a backup first, writing
    /// progress to the one-click console.
    /// </summary>
    class ScannerOnceClickJob : AbstractJob
    {
        public delegate void UpdateOneClickConsole(string source);
        public delegate void UpdateScanner(ScannerModel scanner, string source);

        private List<ScannerModel> scanners;

        public List<ScannerModel> Scanners
        {
            get { return scanners; }
            set { scanners = value; }
        }

        public override void process()
        {
            OneClickViewModel console = (OneClickViewModel)ViewModelBase;
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "BEGIN FIX REGISTRY ************" });

            foreach (ScannerModel scanner in Scanners)
            {
                try
                {
                    // ScannerModel.Scan clears its errors before Startscan. If Startscan throws,
                    // that scanner is left with no errors, so the delete pass removes nothing for
                    // it.
                    scanner.Scan();
                    Dispatcher.CurrentDispatcher.Invoke(new UpdateScanner(console.UpdateConsoleWithScannerScanning),
                            new object[] { scanner, "Scanning" });
                    console.updateScanner(scanner.BaseScanner);
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            // One backup is prepared once, after every scan, and shared by all scanners.
            // prepareToBackup sits outside any try, so if it throws, process stops before the END
            // lines and before UpdateFinish.
            Backup backup = new Backup();
            backup.prepareToBackup();
            foreach (ScannerModel scanner in Scanners)
            {
                try
                {
                    // Passing true makes each selected error be exported to the backup before it
                    // is deleted; unselected errors stay.
                    scanner.Delete(backup, true);
                }
                catch (Exception e)
                {
                    RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(e);
                }
            }

            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "END FIX REGISTRY ************" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateConsole),
                     new object[] { "" });
            Dispatcher.CurrentDispatcher.Invoke(new UpdateOneClickConsole(console.UpdateFinish),
                     new object[] { "scanner" });
        }
    }
}

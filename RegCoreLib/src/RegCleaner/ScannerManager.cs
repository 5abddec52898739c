using System;
using System.Collections.Generic;

namespace RegCoreLib.RegCleaner
{
    public class ScannerManager
    {
        private static ScannerManager instance;

        /// <summary>
        /// Creates the single instance on first call.
        /// </summary>
        public static ScannerManager GetInstance()
        {
            if (instance == null)
                instance = new ScannerManager();
            return instance;
        }

        /// <summary>
        /// Get registry scanner list: COM, file extensions, fonts, startup and MUI cache
        /// </summary>
        public List<BaseScanner> GetScanners()
        {
            List<BaseScanner> scanners = new List<BaseScanner>();

            scanners.Add(new COMScanner());
            scanners.Add(new ExtScanner());
            scanners.Add(new FontScanner());
            scanners.Add(new StartupScanner());
            scanners.Add(new MUIScanner());

            return scanners;
        }
    }
}

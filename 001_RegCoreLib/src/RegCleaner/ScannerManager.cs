using System;
using System.Collections.Generic;

namespace RegCoreLib.RegCleaner
{
    public class ScannerManager
    {
        public static ScannerManager GetInstance() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public List<BaseScanner> GetScanners() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

/*
 * Keeps the latest registry scan results in a lazily created singleton and pushes their error
 * count to the dashboard if it is registered. A dashboard built later reads RegScanResults in its
 * constructor.
 */
using System.Collections.Generic;
using RegCoreLib.RegCleaner;
using DorsaRel.ViewModels;

namespace DorsaRel.Services
{
    /// <summary>
    /// Carries the last registry scan's results to the dashboard, which may not exist yet.
    /// </summary>
    public class DashboardManager
    {
        private static DashboardManager instance;
        private List<BaseScanner> regScanResults = new List<BaseScanner>();

        public static DashboardManager GetInstance()
        {
            if (instance == null)
            {
                instance = new DashboardManager();
            }
            return instance;
        }

        public List<BaseScanner> RegScanResults
        {
            get { return regScanResults; }
        }

        public void UpdateRegScaningViewer(List<BaseScanner> scanners)
        {
            // The caller's list itself is stored, not a copy; later changes the caller makes to it
            // show here.
            regScanResults = scanners;
            DashboardViewModel dashboard = ViewModelFactory.GetViewModel("dashboard") as DashboardViewModel;
            // The cast gives null both when no view model is registered under "dashboard" and when
            // the registered one is another type. In either case only the stored list changes.
            if (dashboard != null)
            {
                dashboard.updateRegScanning(scanners);
            }
        }
    }
}

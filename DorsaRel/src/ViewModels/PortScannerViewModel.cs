/*
 * Backs the port scanner screen. The Scan command hands DefaultPortScanner.ScanPorts to a
 * BackgroundTaskManager, and when the array comes back it replaces the entries of the Ports list
 * with the results.
 */
using System.Collections.ObjectModel;
using RegCoreLib.Monitor.Port;
using UtiFramework;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Port scanner screen: Scan runs netstat through DefaultPortScanner on a worker and lists the
    /// connections it reports.
    /// </summary>
    public class PortScannerViewModel : ViewModelBase
    {
        private ObservableCollection<NetstatInfo> ports = new ObservableCollection<NetstatInfo>();
        private SimpleCommand scan;

        public PortScannerViewModel()
        {
            scan = new SimpleCommand() { CanExecuteDelegate = x => true, ExecuteDelegate = x => ExecuteScan() };
        }

        public ObservableCollection<NetstatInfo> Ports
        {
            get { return ports; }
        }

        public SimpleCommand Scan
        {
            get { return scan; }
        }

        private void ExecuteScan()
        {
            // Ports is cleared only in the result callback, so the previous list stays visible
            // while a scan runs. Each execution starts its own task.
            new BackgroundTaskManager<NetstatInfo[]>(() => new DefaultPortScanner().ScanPorts(), result =>
            {
                ports.Clear();
                foreach (NetstatInfo info in result)
                {
                    ports.Add(info);
                }
            }).RunBackgroundTask();
        }
    }
}

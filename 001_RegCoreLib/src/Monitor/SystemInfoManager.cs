using System;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.VisualBasic.Devices;

namespace RegCoreLib.Monitor
{
    /// <summary>
    /// Memory and network figures of the System Info page, read afresh on every call.
    /// </summary>
    public class SystemInfoManager
    {
        /// <summary>
        /// Physical and virtual memory as "N MB" text, and the used share of physical memory in
        /// percent, for example 6144 MB used of 8192 MB gives 75.
        /// </summary>
        public SystemMemoryInfo getMemoryInfo()
        {
            ComputerInfo info = new ComputerInfo();
            ulong used = info.TotalPhysicalMemory - info.AvailablePhysicalMemory;
            SystemMemoryInfo memInfo = new SystemMemoryInfo();
            memInfo.Memory_totalphys = ToMB(info.TotalPhysicalMemory);
            memInfo.Memory_availphys = ToMB(info.AvailablePhysicalMemory);
            memInfo.Memory_usagephys = ToMB(used);
            memInfo.Memory_usagePercentagephys = Math.Round(used * 100.0 / info.TotalPhysicalMemory, 1);
            memInfo.Memory_totalvirtual = ToMB(info.TotalVirtualMemory);
            memInfo.Memory_availvirtual = ToMB(info.AvailableVirtualMemory);
            return memInfo;
        }

        /// <summary>
        /// Network connections that are up, the loopback left out.
        /// </summary>
        public int GetNumAvailableConnections()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Count(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        private static string ToMB(ulong bytes)
        {
            return (bytes / (1024 * 1024)).ToString() + " MB";
        }
    }
}

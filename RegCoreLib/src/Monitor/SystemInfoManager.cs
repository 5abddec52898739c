using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace RegCoreLib.Monitor
{
    /// <summary>
    /// Memory and network figures of the System Info page, read afresh on every call.
    /// </summary>
    public class SystemInfoManager
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);

        /// <summary>
        /// Physical memory, page file and virtual memory as "N MB" text, and the used share of
        /// physical memory in percent, for example 6144 MB used of 8192 MB gives 75. Null when
        /// Windows does not answer.
        /// </summary>
        public SystemMemoryInfo getMemoryInfo()
        {
            MEMORYSTATUSEX status = new MEMORYSTATUSEX();
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (!GlobalMemoryStatusEx(ref status))
            {
                return null;
            }
            ulong used = status.ullTotalPhys - status.ullAvailPhys;
            SystemMemoryInfo memInfo = new SystemMemoryInfo();
            memInfo.Memory_totalphys = ToMB(status.ullTotalPhys);
            memInfo.Memory_availphys = ToMB(status.ullAvailPhys);
            memInfo.Memory_usagephys = ToMB(used);
            memInfo.Memory_usagePercentagephys = Math.Round(used * 100.0 / status.ullTotalPhys, 1);
            memInfo.Memory_totalpagefile = ToMB(status.ullTotalPageFile);
            memInfo.Memory_availpagefile = ToMB(status.ullAvailPageFile);
            memInfo.Memory_totalvirtual = ToMB(status.ullTotalVirtual);
            memInfo.Memory_availvirtual = ToMB(status.ullAvailVirtual);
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

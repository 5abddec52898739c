using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RegCoreLib
{
    /// <summary>
    /// CPU usage of every running process. The ProcessData of each process stays in the Singleton
    /// from one call to the next (IDList and ProcessDataList share their indexes), so the usage
    /// is measured between two calls; a process seen for the first time shows 0.
    /// </summary>
    public class MonitorCPUManager
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_MEMORY_COUNTERS
        {
            public uint cb;
            public uint PageFaultCount;
            public UIntPtr PeakWorkingSetSize;
            public UIntPtr WorkingSetSize;
            public UIntPtr QuotaPeakPagedPoolUsage;
            public UIntPtr QuotaPagedPoolUsage;
            public UIntPtr QuotaPeakNonPagedPoolUsage;
            public UIntPtr QuotaNonPagedPoolUsage;
            public UIntPtr PagefileUsage;
            public UIntPtr PeakPagefileUsage;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, uint dwProcessId);

        [DllImport("kernel32.dll")]
        private static extern bool K32GetProcessMemoryInfo(IntPtr hProcess, ref PROCESS_MEMORY_COUNTERS ppsmemCounters, uint cb);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        private const uint PROCESS_QUERY_INFORMATION = 0x0400;
        private const uint PROCESS_VM_READ = 0x0010;
        /// <summary>
        /// Number of samples that ProcessData averages into Avg_CpuUsage.
        /// </summary>
        private const int AVG_DELAY_SEC = 5;

        /// <summary>
        /// One ProcessData per running process. totalCPU is the sum of their usages, pageFault the
        /// sum of their page-fault counts and avgPageFault that sum per process. A process whose
        /// times cannot be read (ended, or access denied) is left out.
        /// </summary>
        public ArrayList Get_Processes_Usages(out uint pageFault, out uint totalCPU, out uint avgPageFault)
        {
            Singleton single = Singleton.Instance;
            ArrayList list = new ArrayList();
            double total = 0;
            pageFault = 0;
            foreach (Process proc in Process.GetProcesses())
            {
                try
                {
                    uint id = (uint)proc.Id;
                    long userTime = proc.UserProcessorTime.Ticks;
                    long kernelTime = proc.PrivilegedProcessorTime.Ticks;
                    ProcessData pd;
                    if (single.ISExistID_IDList(id))
                    {
                        pd = single.getProcessData_ProcessDataList(single.getAllIDList().IndexOf(id));
                        pd.Threads = (uint)proc.Threads.Count;
                        total += pd.UpdateCpuUsage(userTime, kernelTime, AVG_DELAY_SEC);
                    }
                    else
                    {
                        pd = new ProcessData(id, proc.ProcessName, (uint)proc.Threads.Count, userTime, kernelTime);
                        single.addIDList(id);
                        single.addProcessDataList(pd);
                    }
                    list.Add(pd);
                    pageFault += GetPageFaultCount(id);
                }
                catch (Exception exp)
                {
                    Console.WriteLine(exp.Message);
                }
            }
            // Processes that have ended since the last call are dropped.
            for (int i = single.ProcessDataListCount() - 1; i >= 0; i--)
            {
                if (!list.Contains(single.getProcessData_ProcessDataList(i)))
                {
                    single.ProcessDataList_RemoveAt(i);
                    single.getAllIDList().RemoveAt(i);
                }
            }
            totalCPU = (uint)Math.Round(total);
            avgPageFault = list.Count > 0 ? pageFault / (uint)list.Count : 0;
            return list;
        }

        private static uint GetPageFaultCount(uint pid)
        {
            IntPtr handle = OpenProcess(PROCESS_QUERY_INFORMATION | PROCESS_VM_READ, false, pid);
            if (handle == IntPtr.Zero)
            {
                return 0;
            }
            PROCESS_MEMORY_COUNTERS counters = new PROCESS_MEMORY_COUNTERS();
            counters.cb = (uint)Marshal.SizeOf(typeof(PROCESS_MEMORY_COUNTERS));
            bool ok = K32GetProcessMemoryInfo(handle, ref counters, counters.cb);
            CloseHandle(handle);
            return ok ? counters.PageFaultCount : 0;
        }
    }
}

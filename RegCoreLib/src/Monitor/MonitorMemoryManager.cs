/*
 * Takes a snapshot of every running process as MonitorMemory records, holding its id, thread
 * count, name, and peak and current working set in kilobytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RegCoreLib.Monitor
{
    public class MonitorMemoryManager
    {
        List<MonitorMemory> allmemory = new List<MonitorMemory>();
        public List<MonitorMemory> LoadAllMemory_old()
        {
            try
            {
                var memList = new List<MonitorMemory>();
                Process[] proc = Process.GetProcesses();
                foreach (Process pd in proc)
                {
                    MonitorMemory memory = new MonitorMemory();
                    memory.Pid = pd.Id;
                    memory.Threads = pd.Threads.Count;
                    memory.Name = pd.ProcessName;
                    // Integer division turns bytes into whole kilobytes and drops the remainder;
                    // 1,500,000 bytes give 1464.
                    memory.Peakmemory = pd.PeakWorkingSet64 / 1024;
                    memory.Memory_usage = pd.WorkingSet64 / 1024;
                    memList.Add(memory);
                }
                return memList;
            }
            catch (Exception ex)
            {
                // A failure on any one process, such as one that exits mid-loop, discards the
                // whole snapshot, and the method returns null.
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
    }
}

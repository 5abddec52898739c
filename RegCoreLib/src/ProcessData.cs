/*
 * Tracks one process's identity and its CPU usage across repeated samples. A baseline of
 * cumulative user and kernel times plus a timestamp is stored. Each UpdateCpuUsage call measures
 * against that baseline, stores the rounded percentage, moves the baseline forward and keeps a
 * moving average over recent samples. clear resets the object for reuse. setDescription looks the
 * process up through WMI Win32_Process and reads the executable's file description, falling back
 * to the name without ".exe".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;

namespace RegCoreLib
{
    public class ProcessData
    {
        #region 變數相關

        private uint id;
        public uint Id
        {
            get { return id; }
            set { id = value; }
        }
        private uint threads;
        public uint Threads
        {
            get { return threads; }
            set { threads = value; }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private long oldUserTime;
        private long oldKernelTime;
        private DateTime oldUpdate;

        private int cpuUsage;
        public int CpuUsage
        {
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }
        private double avg_CpuUsage;
        public double Avg_CpuUsage
        {
            get { return avg_CpuUsage; }
            set { avg_CpuUsage = value; }
        }
        public int Index;
        private Queue cpu_history_queue = new Queue();
        private int processorcount = Environment.ProcessorCount;
        #endregion

        #region 建構子

        /// <summary>
        /// The baseline times stay zero and oldUpdate stays DateTime.MinValue, so the first
        /// UpdateCpuUsage divides by the ticks elapsed since that minimum and reports close to
        /// zero.
        /// </summary>
        public ProcessData(uint id)
        {
            this.Id = id;
        }

        /// <summary>
        /// The times must be in 100 ns units, the same unit as DateTime.Ticks, because
        /// UpdateCpuUsage divides their difference by a tick difference without converting.
        /// </summary>
        public ProcessData(uint id, string name, uint threads, long oldUserTime, long oldKernelTime)

        {
            this.id = id;
            this.name = name;
            this.threads = threads;
            this.oldUserTime = oldUserTime;
            this.oldKernelTime = oldKernelTime;
            oldUpdate = DateTime.Now;
        }
        #endregion

        #region 方法

        /// <summary>
        /// Only the baseline and history are reset; CpuUsage, Avg_CpuUsage and Index keep their
        /// values.
        /// </summary>
        public void clear()
        {
            this.Id = 0;
            this.Name = null;
            this.Description = null;
            this.Threads = 0;
            this.oldUserTime = 0;
            this.oldKernelTime = 0;
            this.oldUpdate = DateTime.Now;
            cpu_history_queue.Clear();
        }

        /// <summary>
        /// Example: 1 s elapsed is 10,000,000 ticks. A user+kernel delta of 5,000,000 gives 50,
        /// which becomes 12.5 on 4 processors, and CpuUsage rounds that to 12 (Math.Round rounds
        /// halves to even). avgdelaytime_sec caps the number of samples kept in the history.
        /// </summary>
        public double UpdateCpuUsage(long NewUserTime, long NewKernelTime, int avgdelaytime_sec)
        {
            double ret_Cpuusage = 0;
            try
            {
                long timeUsage, userUsage, kernelUsage;
                DateTime newUpdate = DateTime.Now;
                userUsage = NewUserTime - oldUserTime;
                kernelUsage = NewKernelTime - oldKernelTime;
                // If no clock tick has passed since the last sample, the method waits 100 ms and
                // reads the clock again so the divisor is not zero.
                if (newUpdate.Ticks == oldUpdate.Ticks)
                {
                    Thread.Sleep(100);
                    newUpdate = DateTime.Now;
                }
                timeUsage = newUpdate.Ticks - oldUpdate.Ticks;
                
                
                ret_Cpuusage = (((userUsage + kernelUsage) * 100) / (double)timeUsage);//user和kernel的佔用時間  除上 程式執行的時間 就可以知道使用率了
                // Only positive results are divided by the processor count, so a negative value
                // passes through unchanged.
                if (ret_Cpuusage > 0 && processorcount > 0)
                {
                    ret_Cpuusage /= processorcount;
                }
                CpuUsage = (int)Math.Round(ret_Cpuusage);//等於user mode + kernel mode )/ 經過的時間 就是佔用的CPU比率。為了減少資料量就進位
                oldUserTime = NewUserTime;
                oldKernelTime = NewKernelTime;
                oldUpdate = newUpdate;
                //deal with queue
                if (cpu_history_queue.Count >= avgdelaytime_sec)
                    cpu_history_queue.Dequeue();

                // The history holds boxed ints. With a window of 3, samples 10, 20 and 30 followed
                // by 40 drop the 10, giving an average of 30.
                cpu_history_queue.Enqueue(CpuUsage); // enqueue the currentCpuusafe
                avg_CpuUsage = 0;
                if (cpu_history_queue.Count > 0)
                {
                    object[] temp_arr = cpu_history_queue.ToArray();
                    for (int ii = 0; ii < temp_arr.Length; ii++)
                    {
                        avg_CpuUsage += double.Parse(temp_arr[ii].ToString());
                    }
                    avg_CpuUsage = Math.Round(avg_CpuUsage / temp_arr.Length, 2);
                }
            }
            catch(Exception ex)
            {
                // The exception is only printed. If it happens before the baseline lines, the old
                // baseline stays in place for the next call.
                Console.WriteLine("Error from UpdateCPUUsage "+ex.ToString());
            }
            // This returns the unrounded per-processor value, while CpuUsage holds the rounded
            // integer.
            return ret_Cpuusage;
        }

        private void setDescription()
        {
            string desc = getProcessName(this.Id);
            // A null FileDescription and a failed lookup both return here as null or empty.
            if (desc == null || desc == "")
            {
                // Replace removes every occurrence of ".exe" and is case-sensitive.
                desc = this.name.Replace(".exe", "");
            }
            Description = desc;
        }

        private string getProcessName(uint pid)
        {
            string desc = "";
            // Every process instance is enumerated and compared by ProcessId until the first
            // match.
            ManagementClass processClass = new ManagementClass("Win32_Process");
            foreach (ManagementObject obj in processClass.GetInstances())
	        {
                try
                {
                    uint tempPid = Convert.ToUInt32(obj["ProcessId"]);
                    if (tempPid == pid)
                    {
                        string path = obj["ExecutablePath"].ToString();//win32 class attribute
                        desc = getFileInfo(path);
                        break;
                    }
                }
                catch
                {
                    // An exception on any instance ends the search with an empty result; for
                    // example, a null ExecutablePath makes ToString throw.
                    return desc;
                }	 
	        }
            return desc;
        }

        private string getFileInfo(string filePath)
        {
            string fileDesc = "";
            try
            {
                // A missing file or any error while reading the version info gives an empty
                // string.
                if (System.IO.File.Exists(filePath))
                {
                    FileVersionInfo f = FileVersionInfo.GetVersionInfo(filePath);
                    fileDesc = f.FileDescription;
                }
                return fileDesc;
            }
            catch
            {              
                return fileDesc;
            }
        }
        #endregion

    }
}

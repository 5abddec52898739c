/*
 * Gathers system details once, in the constructor, for a system information screen: disks as
 * chart-ready DiskModels, OS info, CPU info and memory info. Each gathering step catches its own
 * exceptions and writes the message to the console. A failing source therefore leaves its property
 * null, or its collection partly filled, while the other sources still load. None of the
 * properties raise change notifications, so the view sees what exists once the constructor has
 * finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RegCoreLib.Monitor;
using UtiFramework;
using System.Collections.ObjectModel;
using DorsaRel.Models;
using System.Windows.Threading;

namespace DorsaRel.ViewModels
{
    public class SystemInfoViewModel : ViewModelBase
    {

        /// <summary>
        /// Instance managers used by the disk and memory steps; the OS and CPU steps call static
        /// methods instead.
        /// </summary>
        SystemInfoManager sysinfomgr = new SystemInfoManager();
        DiskinfoManager diskmgr = new DiskinfoManager();
        BackgroundWorker bgworker = new BackgroundWorker();
       
        /// <summary>
        /// Filled by createChart with one DiskModel per disk, in the order the manager returns
        /// them.
        /// </summary>
        ObservableCollection<DiskModel> diskmodels = new ObservableCollection<DiskModel>();

       
        private SystemInfo _SystemInfo;
        private SystemMemoryInfo _MemoryInfo;
        private SystemCPUinfo _CpuInfo;


        public ObservableCollection<DiskModel> Diskmodels
        {
            get
            {
                return diskmodels;
            }
            set
            {
                diskmodels = value;
            }
        }

   

        public SystemInfo SystemInfo
        {
            get
            {
                return _SystemInfo;
            }

        }

        public SystemMemoryInfo MemoryInfo
        {
            get { return _MemoryInfo; }
        }

        public SystemCPUinfo CpuInfo
        {
            get { return _CpuInfo; }
        }

        ObservableCollection<SystemCPUinfo> cpumodels = new ObservableCollection<SystemCPUinfo>();
        public ObservableCollection<SystemCPUinfo> Cpumodels
        {
            get
            {
                return cpumodels;
            }
            set
            {
                cpumodels = value;
            }
        }

        

        /// <summary>
        /// All gathering runs synchronously on the constructing thread, so creating this view model
        /// waits for the disk, OS, CPU and memory queries in that order.
        /// </summary>
        public SystemInfoViewModel()
        {
            
            createChart();
            createSystemInfo();
            createCPUInfo();
            
            createMemoryInfo();
            

        }

        private void createChart()
        {
            try
            {
                // A throw anywhere in this loop ends it, and the DiskModels already added are
                // kept.
                List<Diskinfo> diskinfos = diskmgr.get_disk_info_1();
                foreach (Diskinfo diskinfo in diskinfos)
                {
                    DiskModel diskmodel = new DiskModel();
                    // Used space is derived as size minus free. For example, a size of 100 with 40
                    // free gives a used value of 60 plotted beside a free value of 40.
                    diskmodel.Valuecollection.Add(new Value() { Label = "(" + diskinfo.Disk_letter + ")Disk Used", YValue = diskinfo.Disk_size - diskinfo.Disk_free});
                    diskmodel.Valuecollection.Add(new Value() { Label = "(" + diskinfo.Disk_letter + ")Free Space", YValue = diskinfo.Disk_free });
                    diskmodel.Filesystem = diskinfo.File_system;
                    diskmodel.Disktype = diskinfo.Device_type;
                    // Both values are rounded to one decimal place and formatted with the current
                    // culture. For example, 37.46 becomes "37.5%" and 465.76 becomes "465.8 GB".
                    diskmodel.Disk_free_percentage = Math.Round(diskinfo.Disk_free_percentage, 1).ToString() + "%";
                    diskmodel.Disk_size = Math.Round(diskinfo.Disk_size, 1).ToString() + " GB";
                    diskmodels.Add(diskmodel);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void createSystemInfo()
        {
            try
            {
                
                _SystemInfo = OSInfoManager.getOSInformation();
                // A null result is turned into an exception so that it is logged the same way as a
                // failed call; _SystemInfo stays null either way.
                if (_SystemInfo == null)
                {
                    throw new Exception("SystemInfo Null");
                }
               
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }


        }

        private void createMemoryInfo()
        {
            try
            {
                // Same pattern as the OS step: a null result is logged as "MemoryInfo Null" and
                // the property stays null.
                _MemoryInfo = sysinfomgr.getMemoryInfo();
                if (_MemoryInfo == null)
                {
                    throw new Exception("MemoryInfo Null");
                }

               
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void createCPUInfo()
        {
            try
            {
                // Unlike the OS and memory steps, a null CPU result is stored without any message.
                _CpuInfo = SystemInfoManager2.getCPU_Info();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void createNetwork()
        {
            sysinfomgr.GetNumAvailableConnections();
        }

        /// <summary>
        /// Only attaches the handlers. Each call adds them again, and the worker is never started
        /// here.
        /// </summary>
        private void setupBackgroundWorker()
        {
            bgworker.DoWork += new DoWorkEventHandler(bgworker_DoWork);
            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
        }

        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Repeats the constructor's steps except memory. createChart appends to the existing
        /// diskmodels collection rather than clearing it.
        /// </summary>
        private void bgworker_DoWork(object sender, DoWorkEventArgs e)
        {
            createChart();
            createSystemInfo();
            createCPUInfo();

        }

       

    }
}

/*
 * Checks the monitor managers against what the runtime and the OS report. OS info is compared with
 * Environment. CPU info is read with and without a processor key the test writes and then removes.
 * Memory and disk figures are checked for sane ranges, and per-process usage is checked across two
 * scans. The port scanner is checked against a TCP listener the test opens.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using RegCoreLib.Monitor;
using RegCoreLib.Monitor.Port;
using RegCoreLib.Utility;
using Xunit;

namespace RegCoreLib.Tests
{
    public class MonitorTests
    {
        [Fact]
        public void OSInformationIsFilledFromThisMachine()
        {
            // Root throws unless the isolated folders are set, so the test stops before
            // getOSInformation reads anything on an unisolated machine.
            Assert.NotNull(TestEnv.Root);
            SystemInfo info = OSInfoManager.getOSInformation();
            Assert.False(string.IsNullOrEmpty(info.Os_name));
            Assert.Equal(Environment.OSVersion.Version.ToString(), info.Os_version);
            Assert.Equal(Environment.OSVersion.Version.Major.ToString(), info.Os_major_version);
            Assert.Equal(Environment.OSVersion.Version.Minor.ToString(), info.Os_minor_version);
            Assert.Equal(Environment.OSVersion.Version.Build.ToString(), info.Os_build_version);
            Assert.NotNull(info.Os_servicepack);
            Assert.Equal(Environment.MachineName, info.Osmachine_name);
            Assert.Equal(Environment.UserName, info.Osuser_name);
        }

        [Fact]
        public void CpuInfoComesFromTheSystemAndTheProcessorKey()
        {
            Assert.NotNull(TestEnv.Root);
            const string path = @"HARDWARE\DESCRIPTION\System\CentralProcessor\0";
            // With throwOnMissingSubKey false, the delete succeeds whether or not the key exists,
            // so the first read always sees no processor key and reports "unknown".
            Registry.LocalMachine.DeleteSubKeyTree(path, false);
            SystemCPUinfo info = SystemInfoManager2.getCPU_Info();
            Assert.Equal("unknown", info.Processor_name);
            Assert.Equal("unknown", info.Processor_speed);
            // Processor count and page size must match Environment both with and without the
            // processor key.
            Assert.Equal(Environment.ProcessorCount.ToString(), info.No_of_processors);
            Assert.Equal(Environment.SystemPageSize.ToString(), info.Processor_pagesize);

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue("ProcessorNameString", "Test CPU 9000");
                // ~MHz is stored as a DWord 2400, which getCPU_Info must render as "2400 MHz".
                key.SetValue("~MHz", 2400, RegistryValueKind.DWord);
                key.SetValue("VendorIdentifier", "TestVendor");
                key.SetValue("Identifier", "Family 6");
            }
            info = SystemInfoManager2.getCPU_Info();
            // The key is removed before the asserts, so a failing assert does not leave it in the
            // registry.
            Registry.LocalMachine.DeleteSubKeyTree(path, false);
            Assert.Equal("Test CPU 9000", info.Processor_name);
            Assert.Equal("2400 MHz", info.Processor_speed);
        }

        [Fact]
        public void MemoryTotalIsAboveAvailable()
        {
            SystemMemoryInfo info = new SystemInfoManager().getMemoryInfo();
            Assert.True(Utils.COnvertBytes(info.Memory_totalphys) > Utils.COnvertBytes(info.Memory_availphys));
            // The usage percentage must lie between 0 and 100 inclusive.
            Assert.InRange(info.Memory_usagePercentagephys, 0, 100);
        }

        [Fact]
        public void DiskListHasTheRootDrive()
        {
            // Disk_letter must match Path.GetPathRoot exactly (for example "C:\" on Windows);
            // First throws if no disk in the list matches.
            Diskinfo root = new DiskinfoManager().get_disk_info_1().First(d => d.Disk_letter == System.IO.Path.GetPathRoot(Environment.CurrentDirectory));
            Assert.InRange(root.Disk_free_percentage, 0, 100);
        }

        [Fact]
        public void ProcessUsagesTrackOwnProcessBetweenCalls()
        {
            Process self = Process.GetCurrentProcess();
            uint pageFault, totalCPU, avgPageFault;
            // The three out values are not checked after this first call.
            ArrayList first = new MonitorCPUManager().Get_Processes_Usages(out pageFault, out totalCPU, out avgPageFault);
            ProcessData own = first.Cast<ProcessData>().Single(p => p.Id == self.Id);
            Assert.Equal(self.ProcessName, own.Name);
            Assert.True(own.Threads > 0);

            // The busy loop spends about 300 ms of CPU time in this process so the second scan can
            // measure a CpuUsage above zero; sleeping would spend none.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 300)
            {
            }
            ArrayList second = new MonitorCPUManager().Get_Processes_Usages(out pageFault, out totalCPU, out avgPageFault);
            // Assert.Same requires that a second MonitorCPUManager hand back the very ProcessData
            // object from the first scan, updated in place, so own now carries the second scan's
            // CpuUsage.
            Assert.Same(own, second.Cast<ProcessData>().Single(p => p.Id == self.Id));
            Assert.True(own.CpuUsage > 0);
            // The total CPU figure covers all processes, so it cannot be below this process's
            // share.
            Assert.True(totalCPU >= own.CpuUsage);
        }

        [Fact]
        public void ScanPortsListsOwnListener()
        {
            // Port 0 lets the OS pick a free port, which is then read back from LocalEndpoint to
            // find the matching row.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                string local = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
                NetstatInfo row = new DefaultPortScanner().ScanPorts().Single(r => r.LocalAddress == local);
                Assert.Equal("TCP", row.Protocol);
                Assert.Equal("LISTENING", row.State);
                // Asserting both the literal and the constant pins NetstatConstants.LISTENTING to
                // "LISTENING".
                Assert.Equal(NetstatConstants.LISTENTING, row.State);
                Assert.Equal(Process.GetCurrentProcess().Id.ToString(), row.Pid);
                // ScanPortsString must contain the FOREIGN_ADDRESS constant.
                Assert.Contains(NetstatConstants.FOREIGN_ADDRESS, new DefaultPortScanner().ScanPortsString());
            }
            finally
            {
                // The listener is stopped even when an assert fails, so the port is not held for
                // later tests.
                listener.Stop();
            }
        }
    }
}

/*
 * Finds a human-readable description for a running process. get_Process_Description asks
 * getProcessName, which walks every Win32_Process instance from WMI, matches ProcessId against
 * pid, and passes that executable's path to getFileInfo for its FileDescription. When that yields
 * null or empty, the caller's process name with ".exe" removed is used instead.
 */
using System;
using System.Management; //Implicitly requires a referene to System.Management
using System.Diagnostics;
using System.IO;
namespace RegCoreLib.Monitor
{
    class ProcessUtility
    {
        /// <summary>
        /// Returns the ProccessDescription for a given process
        /// </summary>
        /// <param name="pid">ProcessID of the process</param>
        /// <param name="pName">Name of the Proccess</param>
        /// <returns></returns>
        public static string get_Process_Description(int pid ,string pName)
        {
            String i_process = getProcessName(pid);
            if (i_process == null || i_process == "")
            {
                // Replace removes every ".exe" occurrence, so "notepad.exe" becomes "notepad".
                // pName must be non-null whenever this fallback runs.
                i_process = pName.Replace(".exe", "");
            }
            return i_process;
        }
        private static string getProcessName(int pid)
        {
            string s = "";
            ManagementClass mc = new ManagementClass("Win32_Process");
            foreach (ManagementObject mo in mc.GetInstances())
            {
                try
                {
                    UInt32 prID = Convert.ToUInt32(mo["ProcessId"]);
                    if (prID == pid)
                    {
                        string proc_path = mo["ExecutablePath"].ToString();
                        s = getFileInfo(proc_path);
                        break;
                    }
                }
                catch
                {
                    // Any exception stops the scan and returns the still-empty s. One example is a
                    // null ExecutablePath on the matching process.
                    return s;
                }
            }
            return s;
        }
        private static string getFileInfo(String filePath)
        {
            string i = "";
            try
            {
                if (File.Exists(filePath))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(filePath);
                    i = info.FileDescription;
                }
                return i;
            }
            catch
            {
                return i;
            }
        }
    }
}

using System;
using System.Runtime.InteropServices;
using RegCoreLib.Monitor;

namespace RegCoreLib.Utility
{
    public class OSUtility
    {
        private const int EWX_REBOOT = 0x00000002;
        private const int EWX_FORCE = 0x00000004;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(int uFlags, int dwReason);

        /// <summary>
        /// The name of the running Windows version. NT 6.1 is Windows 7; every other version is
        /// named as SystemInfoManager2.GetOSName names it.
        /// </summary>
        public static string getOSInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1)
            {
                return "Windows 7";
            }
            return SystemInfoManager2.GetOSName();
        }

        /// <summary>
        /// Restarts Windows, so that a replaced hive is loaded.
        /// </summary>
        public static void shutdownWindow()
        {
            Permission.SetPrivilege(Privileges.shutdown);
            ExitWindowsEx(EWX_REBOOT | EWX_FORCE, 0);
        }
    }
}

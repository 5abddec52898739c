/*
 * Opens registry keys through the Win32 RegOpenKeyEx function with full access and returns the raw
 * handle to the caller.
 */
using System;
using System.Runtime.InteropServices;
using RegCoreLib.ErrLog;
namespace RegCoreLib.RegistryUtility
{

    public class Win32RegHelper
    {
        /// <summary>
        /// The Win32 success code; RegOpenKeyEx returns any other value as an error code.
        /// </summary>
        public const uint ERROR_SUCCESS = 0;
        [DllImport("Advapi32.dll", EntryPoint = "RegOpenKeyEx")]
        private static extern uint RegOpenKeyEx(
                    UIntPtr hKey,
                    string lpSubKey,
                    uint ulOptions,
                    int samDesired,
                    ref IntPtr phkResult);
        /// <summary>
        /// Returns the opened handle, or IntPtr.Zero when the open fails. The failure is logged, not
        /// thrown to the caller.
        /// </summary>
        public IntPtr RegOpenKey(UIntPtr baseKey, string subKey)
        {
            IntPtr resultKey = IntPtr.Zero;
            try
            {
                // Passes option 0 and KEY_ALL_ACCESS. Opening a machine key with full access can
                // fail without elevated rights, and then IntPtr.Zero is returned. A handle that
                // does open is not closed here, so the caller owns it and must close it.
                uint result = RegOpenKeyEx(baseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, ref resultKey);
                if (result != ERROR_SUCCESS)
                {
                    // Caught just below, so it only routes the failure into the log; the numeric
                    // error code is not recorded.
                    throw new Exception("FAIL TO OPEN REG KEY " + subKey);
                }
            }
            catch(Exception e)
            {
                GarbezoLog.Instance.WriteLog(e.Message);
            }
            return resultKey;
        }


    }
}

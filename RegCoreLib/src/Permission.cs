/*
 * Opens the current process's token, looks up the privilege's LUID by name, enables it with
 * AdjustTokenPrivileges and then closes the token. SetPrivileges does this for backup and then
 * restore. Failures come back as false, and SetPrivileges ignores them.
 */
using System;
using System.Runtime.InteropServices;

namespace RegCoreLib
{
    /// <summary>
    /// Enables privileges, named as in Privileges, in the token of the running process.
    /// </summary>
    public class Permission
    {
        /// <summary>
        /// Pack = 1 keeps Luid at offset 4, as in a TOKEN_PRIVILEGES with one entry. Default
        /// packing would align the long to offset 8 and shift Attr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        private const int SE_PRIVILEGE_ENABLED = 0x00000002;
        private const int TOKEN_QUERY = 0x00000008;
        private const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Enables one privilege; the result tells whether the token was adjusted.
        /// </summary>
        public static bool SetPrivilege(string privilege)
        {
            IntPtr htok = IntPtr.Zero;
            if (!OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok))
            {
                return false;
            }
            TokPriv1Luid tp;
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            // The short-circuit skips the adjustment when the name lookup fails. A length of 0 and
            // null pointers mean the previous state is not returned.
            bool ok = LookupPrivilegeValue(null, privilege, ref tp.Luid)
                && AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            // The token is closed whether or not the lookup or the adjustment succeeded.
            CloseHandle(htok);
            return ok;
        }

        /// <summary>
        /// Enables the backup and restore privileges that saving and loading hives need.
        /// </summary>
        public static void SetPrivileges()
        {
            // Both results are ignored, so restore is still tried when backup fails.
            SetPrivilege(Privileges.backup);
            SetPrivilege(Privileges.restore);
        }
    }
}

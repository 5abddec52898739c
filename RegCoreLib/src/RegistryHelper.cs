/*
 * Wraps native Windows registry calls for full key paths written as a root name, a backslash and a
 * subkey, such as HKEY_CURRENT_USER\Software\X. Each public path method parses that path, looks up
 * the root handle in baseKeys and opens the subkey natively. It then performs one operation
 * (delete a key or value, set a string or DWORD value, save, replace or restore a hive file),
 * closes the handle and returns a Windows status code where 0 means success. The set, save,
 * replace and restore methods first enable a process privilege through Permission. The private
 * export helpers append .reg-style text for one value to a file.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;

using Microsoft.Win32;
using RegCoreLib.Utility;
namespace RegCoreLib
{
    public class RegistryHelper
    {
        #region Native code
        /// <summary>
        /// Root key handles as their predefined numeric values. The path methods take their roots
        /// from baseKeys rather than from this enum.
        /// </summary>
        public enum ROOT_KEY : uint
        {
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003,
            HKEY_PERFORMANCE_DATA = 0x80000004,
            HKEY_CURRENT_CONFIG = 0x80000005,
            HKEY_DYN_DATA = 0x80000006
        }

        /// <summary>
        /// Registry data type codes. REG_DWORD and REG_DWORD_LITTLE_ENDIAN share the value 4, so
        /// converting 4 back to a name may yield either one.
        /// </summary>
        public enum VALUE_TYPE : uint
        {
            REG_NONE = (0),  // No value type
            REG_SZ = (1),  // Unicode nul terminated string
            REG_EXPAND_SZ = (2),  // Unicode nul terminated string
                                  // (with environment variable references)
            REG_BINARY = (3),  // Free form binary
            REG_DWORD = (4),  // 32-bit number
            REG_DWORD_LITTLE_ENDIAN = (4),  // 32-bit number (same as REG_DWORD)
            REG_DWORD_BIG_ENDIAN = (5),  // 32-bit number
            REG_LINK = (6),  // Symbolic Link (unicode)
            REG_MULTI_SZ = (7),  // Multiple Unicode strings
            REG_RESOURCE_LIST = (8),  // Resource list in the resource map
            REG_FULL_RESOURCE_DESCRIPTOR = (9),  // Resource list in the hardware description
            REG_RESOURCE_REQUIREMENTS_LIST = (10),
            REG_QWORD_LITTLE_ENDIAN = (11)  // 64-bit number (same as REG_QWORD)
        }

        /// <summary>
        /// Returns 0 on success, otherwise a Windows error code. The opened handle comes back
        /// through phkResult and must be released with RegCloseKey.
        /// </summary>
        [DllImport("Advapi32.dll")]
        private static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, out IntPtr phkResult);
        [DllImport("advapi32")]
        private static extern int RegCloseKey(IntPtr hKey);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegCreateKey(IntPtr keyBase, string keyName, out IntPtr keyHandle);
        [DllImport("shlwapi.dll", EntryPoint = "SHDeleteKeyA", CharSet = CharSet.Unicode)]
        private static extern int SHDeleteKey(IntPtr keyHandle, string subkey);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegDeleteValue(IntPtr keyHandle, string valueName);
        /// <summary>
        /// Two overloads of one native function: this one passes string data, and the next passes
        /// an int by reference, which the int setRegValue uses for DWORD data.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegSetValueEx(IntPtr keyBase, string valueName, IntPtr reserved, RegistryValueKind type, string data, int rawDataLength);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int RegSetValueEx(IntPtr keyBase, string valueName, IntPtr reserved, RegistryValueKind type, ref int data, int rawDataLength);
        [DllImport("advapi32")]
        private static extern int RegSaveKey(IntPtr hKey, string fileout, IntPtr secdesc);
        [DllImport("advapi32.dll")]
        public static extern int RegRestoreKey(IntPtr hKey, string lpFile, int dwFlags);
        [DllImport("advapi32.dll")]
        public static extern int RegFlushKey(IntPtr hKey);

        /// <summary>
        /// An open call without an access mask, with the handle passed by reference; saveRegKey and
        /// replaceRegKey use it.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKey", SetLastError = true)]
        public static extern int RegOpenKeyA(UIntPtr hKey, string lpSubKey, ref IntPtr phkResult);
        [DllImport("advapi32.dll", EntryPoint = "RegReplaceKey", SetLastError = true)]
        public static extern int RegReplaceKeyA(
                                            IntPtr hKey, // handle of open key 
                                            string lpSubKey,    // address of name of subkey to replace 
                                            string lpNewFile,    // address of filename for new data 
                                            string lpOldFile    // address of filename for backup file 
                                        );

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(int hKey);
        [DllImport("advapi32.dll", EntryPoint = "RegSaveKey", SetLastError = true)]
        public static extern int RegSaveKeyA(IntPtr hKey, // handle to key where save begins 
                                           string lpFile,	// address of filename to save to 
                                           IntPtr lpSecurityAttributes 	// address of security structure 
                                           );
        #endregion

        /// <summary>
        /// Maps the four supported root names, matched case-sensitively, to their handles. Any
        /// other root, such as HKEY_CURRENT_CONFIG or HKCU, makes every path-based method throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, UIntPtr> baseKeys = new Dictionary<string, UIntPtr>();
        /// <summary>
        /// Bytes per character for native strings, used to size the string data passed to
        /// RegSetValueEx.
        /// </summary>
        int NativeBytesPerCharacter = Marshal.SystemDefaultCharSize;
        public RegistryHelper()
        {
            baseKeys.Add("HKEY_CLASSES_ROOT", BaseKeyType.HKEY_CLASSES_ROOT);
            baseKeys.Add("HKEY_CURRENT_USER", BaseKeyType.HKEY_CURRENT_USER);
            baseKeys.Add("HKEY_LOCAL_MACHINE", BaseKeyType.HKEY_LOCAL_MACHINE);
            baseKeys.Add("HKEY_USERS", BaseKeyType.HKEY_USERS);
        }

        /// <summary>
        /// The open status is discarded, so callers get only the handle. A handle obtained here is
        /// theirs to release with closeRegKey.
        /// </summary>
        public IntPtr openRegKey(UIntPtr baseKey, string subKey)
        {
            IntPtr openedKey = IntPtr.Zero;
            uint result = RegOpenKeyEx(baseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            return openedKey;
        }

        /// <summary>
        /// Same as the handle overload, but the root is named, for example "HKEY_LOCAL_MACHINE",
        /// and must be one of the keys in baseKeys.
        /// </summary>
        public IntPtr openRegKey(string baseKey, string subKey)
        {
            IntPtr openedKey = IntPtr.Zero;
            uint result = RegOpenKeyEx(baseKeys[baseKey], subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            return openedKey;
        }

        public void closeRegKey(IntPtr hKey)
        {
            RegCloseKey(hKey);
        }

        /// <summary>
        /// Opens subKey under baseKey, then creates newSubKey beneath it. If the open fails, its
        /// error code is returned.
        /// </summary>
        public int createRegKey(UIntPtr baseKey, string subKey, string newSubKey)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;
            IntPtr regKeyHandle = IntPtr.Zero;

            uint result = RegOpenKeyEx(baseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                // The new key's handle is closed at once, and only the status of the create is
                // returned.
                statusFlag = RegCreateKey(openedKey, newSubKey, out regKeyHandle);
                RegCloseKey(regKeyHandle);
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        /// <summary>
        /// Key is a full path such as "HKEY_CURRENT_USER\Software\X". The opened key is deleted with
        /// its whole subtree. A path without a backslash makes words[1] throw
        /// IndexOutOfRangeException.
        /// </summary>
        public int deleteRegKey(string Key)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;

            int firstBackslash = Key.IndexOf("\\");

            // For "HKEY_CURRENT_USER\Software\X", firstBackslash is 17 and subKey is "Software\X".
            string subKey = Key.Substring(firstBackslash + 1);
            string[] words = Key.Split('\\');
            string baseKey = words[0].Trim();
            string Key1 = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];


            // 0 means success. Any other Windows error code skips the delete and is returned.
            uint result = RegOpenKeyEx(hBaseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                statusFlag = SHDeleteKey(openedKey, "");
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        /// <summary>
        /// Removes one named value from the key at the full path. A failed open returns its error
        /// code.
        /// </summary>
        public int deleteRegValue(string key, string value)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;

            int firstBackslash = key.IndexOf("\\");

            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];


            uint result = RegOpenKeyEx(hBaseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                statusFlag = RegDeleteValue(openedKey, value);
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        /// <summary>
        /// Writes value as a REG_SZ string named valueName under the key at the full path; value
        /// comes before valueName in the parameter list. The restore privilege is requested before
        /// the key is opened.
        /// </summary>
        public int setRegValue(string key, string value, string valueName)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;

            int firstBackslash = key.IndexOf("\\");
            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];

            Permission.SetPrivilege(Privileges.restore);

            uint result = RegOpenKeyEx(hBaseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                IntPtr regKeyHandle = IntPtr.Zero;
                // The byte length counts the terminating null. For example, "abc" gives
                // (3 + 1) * 2 = 8 bytes.
                statusFlag = RegSetValueEx(openedKey, valueName, IntPtr.Zero, RegistryValueKind.String, value, ((value.Length + 1) * NativeBytesPerCharacter));
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        /// <summary>
        /// DWORD counterpart of the string overload: the int is passed by reference with a length
        /// of 4 bytes. For example, setRegValue(@"HKEY_CURRENT_USER\Software\X", 1, "Flag") stores
        /// 1 as a REG_DWORD named Flag.
        /// </summary>
        public int setRegValue(string key, int value, string valueName)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;

            int firstBackslash = key.IndexOf("\\");
            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];

            Permission.SetPrivilege(Privileges.restore);

            uint result = RegOpenKeyEx(hBaseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                IntPtr regKeyHandle = IntPtr.Zero;
                statusFlag = RegSetValueEx(openedKey, valueName, IntPtr.Zero, RegistryValueKind.DWord, ref value, 4);
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        /// <summary>
        /// Writes the key at the full path and its subtree to the file fileNew. The backup
        /// privilege is enabled first, and the key is flushed before RegSaveKey so that pending
        /// changes reach the saved file.
        /// </summary>
        public int saveRegKey(string key, string fileNew)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;
            int firstBackslash = key.IndexOf("\\");
            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];

            Permission.SetPrivilege(Privileges.backup);

            int result = RegOpenKeyA(hBaseKey, subKey, ref openedKey);

            if (result == 0)
            {
                // Tells the runtime host that an interruption inside the flush, save and close
                // could affect other tasks.
                Thread.BeginCriticalRegion();
                RegFlushKey(openedKey);
                statusFlag = RegSaveKeyA(openedKey, fileNew, IntPtr.Zero);
                RegCloseKey(openedKey);
                Thread.EndCriticalRegion();
            }
            return statusFlag;
        }

        /// <summary>
        /// Enables the restore privilege and passes a null subkey to RegReplaceKey, so the opened
        /// key itself takes fileNew's contents, with fileOld as the backup file. The critical
        /// region ends after the if, so it closes whether or not the open succeeded.
        /// </summary>
        public int replaceRegKey(string key, string fileNew, string fileOld)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;
            int firstBackslash = key.IndexOf("\\");
            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];

            Permission.SetPrivilege(Privileges.restore);
            Thread.BeginCriticalRegion();

            if (RegOpenKeyA(hBaseKey, subKey, ref openedKey) == 0)
            {
                statusFlag = RegReplaceKeyA(openedKey, null, fileNew, fileOld);
                RegCloseKey(openedKey);
            }

            Thread.EndCriticalRegion();

            return statusFlag;
        }

        /// <summary>
        /// Loads the hive file into the key at the full path, after enabling privileges through
        /// Permission.SetPrivileges, with a fixed flag passed to RegRestoreKey.
        /// </summary>
        public int restoreRegKey(string key, string file)
        {
            int statusFlag = 0;
            IntPtr openedKey = IntPtr.Zero;

            int firstBackslash = key.IndexOf("\\");
            string subKey = key.Substring(firstBackslash + 1);
            string[] words = key.Split('\\');
            string baseKey = words[0].Trim();
            string Key = words[1].Trim();
            UIntPtr hBaseKey = baseKeys[baseKey];

            Permission.SetPrivileges();

            uint result = RegOpenKeyEx(hBaseKey, subKey, 0, RegKeyAccess.KEY_ALL_ACCESS, out openedKey);
            statusFlag = (int)result;

            if (result == 0)
            {
                statusFlag = RegRestoreKey(openedKey, file, 0x00000008);
                RegCloseKey(openedKey);
            }
            return statusFlag;
        }

        public int loadRegKey()
        {
            int statusFlag = 0;

            return statusFlag;
        }

        public int exportRegKey(RegistryKey hKey, string file)
        {
            int statusFlag = 0;

                       
            return statusFlag;
        }

        public int importRegKey(string file)
        {
            int statusFlag = 0;

            return statusFlag;
        }

        
        public int exportRegValue(RegistryKey hKey, string file)
        {
            int statusFlag = 0;

            return statusFlag;
        }

        /// <summary>
        /// Appends, in order, an empty string, the key name in brackets and "name"="value" through
        /// IOUtility.FileAppend. Backslashes in the name are doubled, so a\b is written as "a\\b",
        /// while the value text is written as given.
        /// </summary>
        private void exportStringValue(RegistryKey hKey, string valueName, string value, string file)
        {
            string valueNameWrk = valueName.Replace("\\", "\\\\");

            IOUtility.FileAppend(file, "");
            IOUtility.FileAppend(file, "[" + hKey.Name + "]");
            IOUtility.FileAppend(file, '"' + valueNameWrk + '"' + "=" + '"' + value + '"');
        }

        /// <summary>
        /// Same layout as exportStringValue, but writes name=dword: followed by value exactly as
        /// passed, so the caller supplies its text form. Each call writes its own key header, so
        /// two values of one key give two bracketed headers.
        /// </summary>
        private void exportDwordValue(RegistryKey hKey, string valueName, string value, string file)
        {
            string valueNameWrk = valueName.Replace("\\", "\\\\");

            IOUtility.FileAppend(file, "");
            IOUtility.FileAppend(file, "[" + hKey.Name + "]");
            IOUtility.FileAppend(file, '"' + valueNameWrk + '"' + "=dword:" + value);
        }
    }
}

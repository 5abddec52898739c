/*
 * Finds and clears the values under HKCU Explorer StreamMRU. ImplementScan opens the key
 * read-only. It records each value's full path in FileInfoDictionary with size 0 and keeps the
 * names in valueList. ImplementDelete reopens the key writable and removes only those names, so
 * the scan must come first. If it doesn't, valueList is null, the loop throws, and the error is
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    public class ExpStreamMRUCleanerStrategy : BaseCleanerStrategy
    {
        private List<String> valueList;
        private RegistryKey regKey;

        protected override void ImplementDelete()
        {
            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\StreamMRU", true);
                foreach (string valueName in valueList)
                {
                    // false means a value that is already gone is not an error, and the loop goes
                    // on.
                    regKey.DeleteValue(valueName, false);
                }
                regKey.Close();
            }
            catch (Exception exp)
            {
                GarbezoLog.Instance.WriteLog(exp);
            }
        }

        protected override void ImplementScan()
        {
            valueList = new List<string>();
            // OpenSubKey returns null when the key is missing, and GetValueNames then throws
            // inside the try, where the error is logged.
            regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\StreamMRU");
            try
            {
                foreach (string valueName in regKey.GetValueNames())
                {
                    // RegistryKey.ToString gives the full key name including HKEY_CURRENT_USER, so
                    // each entry reads as that key path, a backslash and the value name.
                    String fileFullName = regKey.ToString() + "\\" + valueName;
                    FileInfoDictionary.Add(fileFullName, 0.00);
                    valueList.Add(valueName);
                }
                regKey.Close();
            }
            catch (Exception exp)
            {
                GarbezoLog.Instance.WriteLog(exp);
            }
        }
    }
}

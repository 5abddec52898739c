/*
 * Finds and clears the values under HKCU Explorer ComDlg32 LastVisitedMRU. ImplementScan lists
 * each value's full path in FileInfoDictionary with size 0. ImplementDelete doesn't use the names
 * saved during the scan. Instead it lists the key again and deletes every value there, including
 * values added since the scan. Any failure, such as a missing key, is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    public class ExpVisitedLocationCleanerStrategy : BaseCleanerStrategy
    {
        private List<String> valueList;
        private RegistryKey regKey;

        protected override void ImplementDelete()
        {
            Console.WriteLine(this.ToString() + @" perform delete!");
            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\LastVisitedMRU", true);
                foreach (string valueName in regKey.GetValueNames())
                {
                    // Without the false flag, a value that disappears mid-loop makes DeleteValue
                    // throw, which stops the loop and logs the error.
                    regKey.DeleteValue(valueName);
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
            // valueList is filled here but not read by ImplementDelete.
            valueList = new List<string>();
            regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\LastVisitedMRU");
            try
            {
                foreach (string valueName in regKey.GetValueNames())
                {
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

using System;
using System.Collections.Generic;
using Microsoft.Win32;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// The files last opened or saved through the common file dialogs: OpenSaveMRU holds one
    /// subkey per extension ("*" for all), each with the MRU values.
    /// </summary>
    public class ExpOpenSavedLocationCleanerStrategy : BaseCleanerStrategy
    {
        private const string OpenSaveMRU =
            @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU";

        /// <summary>
        /// Scanned values as subkey name and value name, which ImplementDelete removes.
        /// </summary>
        private List<KeyValuePair<string, string>> valueList = new List<KeyValuePair<string, string>>();
        private RegistryKey regKey;

        protected override void ImplementDelete()
        {
            Console.WriteLine(this.ToString() + @" perform delete!");
            foreach (KeyValuePair<string, string> value in valueList)
            {
                try
                {
                    regKey = Registry.CurrentUser.OpenSubKey(OpenSaveMRU + "\\" + value.Key, true);
                    regKey.DeleteValue(value.Value);
                    regKey.Close();
                }
                catch (Exception exp)
                {
                    GarbezoLog.Instance.WriteLog(exp);
                }
            }
            valueList.Clear();
        }

        /// <summary>
        /// Records each value of every extension subkey with size 0. A missing key is logged.
        /// </summary>
        protected override void ImplementScan()
        {
            valueList = new List<KeyValuePair<string, string>>();
            regKey = Registry.CurrentUser.OpenSubKey(OpenSaveMRU);
            try
            {
                foreach (string subKeyName in regKey.GetSubKeyNames())
                {
                    RegistryKey subKey = regKey.OpenSubKey(subKeyName);
                    foreach (string valueName in subKey.GetValueNames())
                    {
                        String fileFullName = subKey.ToString() + "\\" + valueName;
                        FileInfoDictionary.Add(fileFullName, 0.00);
                        valueList.Add(new KeyValuePair<string, string>(subKeyName, valueName));
                    }
                    subKey.Close();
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

/*
 * Describes registry problems and finds one kind of them. RegistryError is a read-only record set
 * once by its constructor: the key, the value name, whether the entry is a key or a value, the
 * scan that found it, and a flag. MUIScanner first clears ErrorList, then reads the value names of
 * one fixed key under HKEY_CURRENT_USER. It treats each name as a file path and reports a
 * RegistryError for every path that IOUtility.FileExists rejects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.ServiceProcess;

using RegCoreLib.Utility;

namespace RegCoreLib.RegCleaner
{
    //Error Object
    public class RegistryError
    {
        //Data variables
        private RegistryKey hKey;
        private string value;
        private errtype type;
        private string scanName;
        private bool errorFlag;

        //Properties
        public RegistryKey HKey
        {
            get { return hKey; }            
        }

        public string Value
        {
            get { return value; }
        }

        public errtype Type
        {
            get { return type; }
        }

        public string ScanName
        {
            get { return scanName; }
        }

        public bool ErrorFlag
        {
            get { return errorFlag; }
        }

        /// <summary>
        /// Tells whether the entry is the value named by Value inside HKey, or HKey itself.
        /// MUIScanner reports only VALUE entries.
        /// </summary>
        public enum errtype
        {
            KEY,
            VALUE,
            NONE
        }

        //Constructors
        public RegistryError(bool errorFlag, string scanName, RegistryKey key, string value, errtype type)
        {
            this.errorFlag = errorFlag;
            this.scanName = scanName;
            this.hKey = key;
            this.value = value;
            this.type = type;
        }
    }
    public class MUIScanner : BaseScanner
    {
        private const String skey = @"Software\Microsoft\Windows\ShellNoRoam\MUICache";
        public MUIScanner()
        {
            Name = "MUI Cache files";
        }
        public override void Startscan()
        {
            try
            {
                ErrorList.Clear();
                // OpenSubKey with one argument opens the key read-only. The same key object is
                // stored in every reported error and is not closed here.
                RegistryKey objParentKey = Registry.CurrentUser.OpenSubKey(skey);
                if (objParentKey == null) throw new System.Collections.Generic.KeyNotFoundException("Key Not Found.");
                String[] sValueNames = objParentKey.GetValueNames();                
                foreach (String s in sValueNames)
                {
                    try
                    {
                        // Names containing @ and values that are not plain strings are skipped
                        // without a file check, as is the empty name of the default value.
                        if (s.Contains("@")) continue;
                        if (objParentKey.GetValueKind(s) != RegistryValueKind.String) continue;
                       if (!string.IsNullOrEmpty(s)) {
                       if (!IOUtility.FileExists(s))
                        {
                            ErrorList.Add(new RegistryError(true, "MUIcache", objParentKey, s, RegistryError.errtype.VALUE));
                        }
                       }
                    }
                        catch(Exception ex) {
                        ErrLog.GarbezoLog.Instance.WriteLog(ex);
                        }
                }
            }
            catch(Exception ex) {
                        ErrLog.GarbezoLog.Instance.WriteLog(ex);
                        }
        }
       
    }
}

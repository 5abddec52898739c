/*
 * Checks the machine-wide Run key for startup commands whose program is missing. Startscan clears
 * ErrorList, then cleans each string value with IOUtility.RemoveInvalidPath. If
 * IOUtility.FileExists rejects the result, it records a VALUE error naming that value. A missing
 * key or a failing value is logged through GarbezoLog; the first ends the scan with an empty list.
 */
using System;
using System.Collections.Generic;
using RegCoreLib.Utility;
using Microsoft.Win32;
using RegCoreLib.ErrLog;

namespace RegCoreLib.RegCleaner
{
    public class StartupScanner : BaseScanner
    {
        private const string skey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        public StartupScanner()
            : base()
        {
            Name = "Startup Scan";
        }

        public override void Startscan()
        {

            try
            {
                ErrorList.Clear();
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(skey);
                if (reg == null)
                    throw new KeyNotFoundException("Key Not Found.");
                foreach (string vn in reg.GetValueNames())
                {
                    try
                    {
                        // A non-string value becomes null through as and is skipped, as is an
                        // empty string.
                        string val = reg.GetValue(vn) as string;
                        if (!String.IsNullOrEmpty(val))
                        {
                            val = IOUtility.RemoveInvalidPath(val);
                            if (!IOUtility.FileExists(val))
                            {
                                ErrorList.Add(new RegistryError(true,"Startup",reg,vn,RegistryError.errtype.VALUE));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        GarbezoLog.Instance.WriteLog(e);
                    }
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog(e);
            }
        }
    }
}

/*
 * Scans the per-user Explorer FileExts registry key for extension entries that carry no data and
 * records each one as a KEY error in ErrorList. Startscan clears the list. Then, for every subkey
 * whose name starts with ".", it counts the child subkeys that hold at least one value. An
 * extension with no children, or whose children are all valueless, is flagged. A missing root key
 * or a failure on one extension is logged through GarbezoLog; the first ends the scan, while the
 * second only skips that extension.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using RegCoreLib.ErrLog;

namespace RegCoreLib.RegCleaner
{
    public class ExtScanner : BaseScanner
    {
        private const string skey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts";

        public ExtScanner()
            : base()
        {
            Name = "File Extensions";
        }

        public override void Startscan()
        {
            try
            {
                ErrorList.Clear();
                RegistryKey reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(skey);
                if (reg == null)
                {
                    // The outer catch logs this, so a missing key leaves ErrorList empty.
                    throw new KeyNotFoundException("Registry Key Not Found.");
                }
                
                foreach (string extName in reg.GetSubKeyNames())
                {
                    try
                    {
                        if (extName.StartsWith("."))
                        {
                            // Opened writable and, when flagged, handed to RegistryError as is.
                            // Names not starting with "." are never opened.
                            RegistryKey sreg = reg.OpenSubKey(extName, true);
                            if (sreg != null)
                            {
                                int c = 0;
                                RegistryKey sub = null;
                                int count = sreg.GetSubKeyNames().Length;
                                // An extension key without children is flagged at once. The
                                // continue skips the counting loop, and the key stays open for its
                                // error.
                                if (count == 0)
                                {
                                    ErrorList.Add(new RegistryError(true,
                                        "File Extensions",
                                        sreg,
                                        "",
                                        RegistryError.errtype.KEY));
                                    continue;
                                }
                                foreach (string ss in sreg.GetSubKeyNames())
                                {
                                    sub = sreg.OpenSubKey(ss, true);
                                    // A child that cannot be opened (null) is not counted.
                                    if (sub == null)
                                        continue;
                                    string[] val = sub.GetValueNames();
                                    // Example: ".abc" with children u (two values) and v (none)
                                    // ends with c = 1 and is not flagged. If both children are
                                    // valueless, c stays 0 and the extension is flagged.
                                    if(val.Length>0)
                                        c++;
                                    sub.Close();
                                }
                                // A flagged key stays open for its error; any other is closed.
                                if (c == 0)
                                {
                                    ErrorList.Add(new RegistryError(true,
                                        "File Extensions",
                                        sreg,
                                        "",
                                        RegistryError.errtype.KEY));
                                }
                                else
                                    sreg.Close();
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


        // Check if we can delete the whole key
        private bool checkToDelete(RegistryKey key)
        {
            bool ret=true;

           
            return ret;
        }
    }
}

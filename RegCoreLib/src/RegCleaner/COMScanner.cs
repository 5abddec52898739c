/*
 * Scans HKEY_CLASSES_ROOT for COM and class registrations whose file, icon or folder paths no
 * longer exist, adding a RegistryError for each to ErrorList. Startscan clears the list, then runs
 * the type-library walk, the class-key pass and the CLSID pass in that order. Each file and icon
 * check follows one pattern. The value must be a non-empty string, is cleaned by an IOUtility
 * helper, must be missing on disk, must contain a drive-rooted ":\" and must fail the
 * haveSemicommaMorethanOne test. Errors are logged per key, so one unreadable key does not stop a
 * pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using RegCoreLib.ErrLog;
using RegCoreLib.Utility;


namespace RegCoreLib.RegCleaner
{
    public class COMScanner : BaseScanner
    {
        public COMScanner()
            : base()
        {
            // Display name for this scanner, stored on the base class.
            this.Name = "COM Scan";
        }

        public override void Startscan()
        {
            // Cleared first so a repeated scan reports only the current findings.
            ErrorList.Clear();
            this.ScanTypeLib();
            this.ScanClass();
            // If CLSID is absent, OpenSubKey returns null; ScanCLSID's first call then throws, its
            // outer catch logs it and the pass ends.
            this.ScanCLSID(Registry.ClassesRoot.OpenSubKey(skey));
        }

        /// <summary>
        /// Relative to HKEY_CLASSES_ROOT.
        /// </summary>
        private const string skey = "CLSID";

        private void ScanClass()
        {
            try
            {
                // Top-level key names are listed once, and each is handled in its own try so an
                // error moves on to the next name.
                string[] keyNames = Registry.ClassesRoot.GetSubKeyNames();

                foreach (string subkey in keyNames)
                {
                    try
                    {
                        // Names starting with a dot are file-extension keys and are skipped here.
                        if (subkey[0] == '.') continue;

                        // Opened writable, so a key the process may not modify throws and is
                        // logged instead of scanned; a null result (key not present) is skipped.
                        RegistryKey classkey = Registry.ClassesRoot .OpenSubKey(subkey,true);

                        if (classkey == null) continue;

                        int subKeyCount = classkey.GetSubKeyNames().Length;
                        int valueCount = classkey.GetValueNames().Length;

                        //has no subkey and value
                        if (subKeyCount == 0 && valueCount == 0)
                        {
                           
                             // Reported against the class key itself, since there is no value to
                             // point at.
                             ErrorList.Add(new RegistryError(true, "COM Error/No SubKeys and Values Issue", classkey, subkey, RegistryError.errtype.KEY));
                        }

                        RegistryKey defIconkey = classkey.OpenSubKey("DefaultIcon", true);

                        if (defIconkey != null)
                        {
                            // GetValue("") reads the key's default value; a non-string value
                            // becomes null through "as" and is skipped.
                            string ico = defIconkey.GetValue("") as string;

                            if (!string.IsNullOrEmpty(ico))
                            {
                                ico = IOUtility.RemoveInvalidPath(ico);

                                if (!IOUtility.IconExists(ico))
                                {
                                    // Values without ":\", such as a bare file name, are never
                                    // reported.
                                    if (ico.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(ico))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/Missing Icon", defIconkey,
                                                ico, RegistryError.errtype.KEY));
                                        }
                                    }

                                }
                            }
                        }

                        // Registry names are case-insensitive, so this and the shell\Edit\command
                        // lookup below match any casing.
                        RegistryKey openKey = classkey.OpenSubKey(@"shell\open\command", true);


                        if (openKey != null)
                        {
                            string cmd = openKey.GetValue("") as string;

                            if (!string.IsNullOrEmpty(cmd))
                            {
                                cmd = IOUtility.RemoveInvalidPath(cmd);
                                if (!IOUtility.FileExists(cmd))
                                {
                                    if (cmd.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(cmd))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/Open Issue", openKey, cmd,
                                                RegistryError.errtype.KEY));
                                        }
                                    }
                                }
                            }
                        }


                        // Same checks as the open command, reported under a separate error label.
                        RegistryKey editKey = classkey.OpenSubKey(@"shell\Edit\command", true);


                        if (editKey != null)
                        {
                            string cmd = editKey.GetValue("") as string;

                            if (!string.IsNullOrEmpty(cmd))
                            {
                                cmd = IOUtility.RemoveInvalidPath(cmd);
                                if (!IOUtility.FileExists(cmd))
                                {
                                    if (cmd.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(cmd))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/Edit Issue", editKey, cmd,
                                                RegistryError.errtype.KEY));
                                        }
                                    }


                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        GarbezoLog.Instance.WriteLog(e);
                    }
                }
            }
            catch (Exception ex)
            {
                GarbezoLog.Instance.WriteLog(ex);
            }
        }



        /// <summary>
        /// Walks the whole TypeLib tree; a missing root is turned into an exception so the catch
        /// logs it.
        /// </summary>
        private void ScanTypeLib()
        {
            try
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey("TypeLib");

                if (key == null) throw new Exception("Key Not Found: CLASS ROOT");

                ReadRecursive(key);
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog(e);
            }
        }

        /// <summary>
        /// Depth-first: all subkeys are walked before this key's own values are checked. Each
        /// subkey is opened writable; a null result throws KeyNotFoundException inside the
        /// recursive call and is logged there. An error in one subkey does not stop its siblings.
        /// </summary>
        private void ReadRecursive(RegistryKey key)
        {
            try
            {
                if (key == null)
                {
                    throw new KeyNotFoundException("Key Cannot Open");
                }
               
                string[] subkeyNames = key.GetSubKeyNames();

                foreach (string name in subkeyNames)
                {
                    try
                    {
                        ReadRecursive(key.OpenSubKey(name,true));
                    }
                    catch (Exception e)
                    {
                        GarbezoLog.Instance.WriteLog(e);
                    }
                }

                // The same array variable is reused for the value names.
                subkeyNames = key.GetValueNames();

                foreach (string name in subkeyNames)
                {
                    try
                    {
                        
                        string v = key.GetValue(name) as string;
                        if (!string.IsNullOrEmpty(v))
                        {
                            // Only values containing a drive-rooted ":\" are treated as paths.
                            if (v.Contains(@":\"))
                            {
                                // A value with a dot is taken as a file path; one without is taken
                                // as a folder. Example: "C:\Lib\x.tlb" is checked with FileExists
                                // after removeTypeLib, while "C:\Lib\Help" is checked with
                                // Directory.Exists.
                                if (v.Contains("."))
                                {
                                    v = IOUtility.removeTypeLib(v);

                                    // An empty result from removeTypeLib leaves no path to check,
                                    // so the value is skipped.
                                    if (v == "") continue;
                                    if (!IOUtility.FileExists(v))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(v))
                                        {
                                            ErrorList.Add(new RegistryError(true,
                                                "COM Error/TypeLib Path Missing Issue", key, v,
                                                RegistryError.errtype.KEY));
                                        }
                                    }
                                }
                                else
                                {
                                    v = IOUtility.removeInvalidPathChars(v);
                                    // The folder branch has no haveSemicommaMorethanOne test, so
                                    // every missing folder is reported.
                                    if (!System.IO.Directory.Exists(v))
                                        //invalid directory
                                    {
                                        ErrorList.Add(new RegistryError(true,
                                            "COM Error/TypeLib Directory Missing Issue", key, v,
                                            RegistryError.errtype.KEY));
                                    }
                                }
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

        /// <summary>
        /// Checks the default values of each CLSID entry's DefaultIcon, LocalServer32, InprocServer
        /// and InprocServer32 subkeys. Each entry has its own try, so one failure moves on to the
        /// next entry.
        /// </summary>
        private void ScanCLSID(RegistryKey regKey)
        {
            try
            {
                string[] subNames = regKey.GetSubKeyNames();

                foreach (string name in subNames)
                {
                    try
                    {
                        // The entry is opened read-only, while the four subkeys below are opened
                        // writable and throw if write access is denied.
                        RegistryKey clsIDSubKey = regKey.OpenSubKey(name);

                        // Logs every CLSID name as it is visited, before the null check.
                        GarbezoLog.Instance.WriteLog((name));

                        if (clsIDSubKey == null) continue;

                        RegistryKey defaultIconKey = clsIDSubKey.OpenSubKey("DefaultIcon", true);
                        if (defaultIconKey != null)
                        {
                            string defIcon = defaultIconKey.GetValue("") as string;
                            if (!string.IsNullOrEmpty(defIcon))
                            {
                                defIcon = IOUtility.RemoveInvalidPath(defIcon);
                                if (!IOUtility.IconExists(defIcon))
                                {
                                    if (defIcon.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(defIcon))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/missing Icon",
                                                defaultIconKey, defIcon, RegistryError.errtype.KEY));
                                        }
                                    }
                                }
                            }
                        }

                        // The default value is checked as a file with FileExists.
                        RegistryKey localServer32Key = clsIDSubKey.OpenSubKey("LocalServer32", true);
                        if (localServer32Key != null)
                        {
                            string localPath = localServer32Key.GetValue("") as string;
                            if (!string.IsNullOrEmpty(localPath))
                            {
                                localPath = IOUtility.RemoveInvalidPath(localPath);

                                if (!IOUtility.FileExists(localPath))
                                {
                                    if (localPath.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(localPath))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/local server32",
                                                localServer32Key, localPath, RegistryError.errtype.KEY));
                                        }
                                    }
                                }
                            }
                        }

                        // InprocServer and InprocServer32 are checked the same way but reported
                        // under separate labels.
                        RegistryKey inpServerKey = clsIDSubKey.OpenSubKey("InprocServer", true);

                        if (inpServerKey != null)
                        {
                            string inpPath = inpServerKey.GetValue("") as string;
                            if (!string.IsNullOrEmpty(inpPath))
                            {
                                inpPath = IOUtility.RemoveInvalidPath(inpPath);
                                if (!IOUtility.FileExists(inpPath))
                                {
                                    if (inpPath.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(inpPath))
                                        {
                                            ErrorList.Add(new RegistryError(true, "COM Error/InprocServer", inpServerKey,
                                                inpPath, RegistryError.errtype.KEY));
                                        }
                                    }
                                }
                            }
                        }

                        RegistryKey inpServer32Key = clsIDSubKey.OpenSubKey("InprocServer32", true);

                        if (inpServer32Key != null)
                        {
                            string inpPath = inpServer32Key.GetValue("") as string;
                            if (!string.IsNullOrEmpty(inpPath))
                            {
                                inpPath = IOUtility.RemoveInvalidPath(inpPath);
                                if (!IOUtility.FileExists(inpPath))
                                {
                                    if (inpPath.Contains(@":\"))
                                    {
                                        if (!IOUtility.haveSemicommaMorethanOne(inpPath))
                                        {
                                            // A case-sensitive match: a missing InprocServer32
                                            // path containing "Flash" is never reported, a filter
                                            // the other checks lack.
                                            if (!inpPath.Contains("Flash"))
                                            {
                                                ErrorList.Add(new RegistryError(true, "COM Error/InprocServer32",
                                                    inpServer32Key, inpPath, RegistryError.errtype.KEY));
                                            }

                                            
                                        }
                                    }
                                }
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

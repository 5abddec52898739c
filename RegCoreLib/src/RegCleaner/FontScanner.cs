/*
 * Finds values in the machine Fonts registry key whose font file exists neither at the stored path
 * nor in the Windows fonts folder. Each such value is recorded as a VALUE error in the base
 * scanner's ErrorList. Startscan clears that list first, so each scan replaces the last results. A
 * failure on one value is logged and the loop moves on. If the key cannot be opened, the scan ends
 * with an empty list.
 */
#region Using directives

using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

#endregion

namespace RegCoreLib.RegCleaner
{
    /// <summary>
    /// Scans the font registry entries to find obsolete values.
    /// </summary>
    public class FontScanner : BaseScanner
    {
        #region Fields

        private const string skey = @"Software\Microsoft\Windows NT\CurrentVersion\Fonts";

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Construction.
        /// </summary>
        public FontScanner()
        {
            Name = "Fonts";
        }
        #endregion

        #region Public Methods: BaseScanner overrides

        /// <summary>
        /// Starts scanning the registry.
        /// </summary>
        public override void Startscan()
        {
            // MAX_PATH sets only the builder's starting capacity; a longer folder path still fits.
            StringBuilder winfontspath = new StringBuilder(RegCoreLib.Win32.Win32Constant.MAX_PATH);
            winfontspath.Append(Environment.GetFolderPath(Environment.SpecialFolder.Fonts));
            try
            {
                ErrorList.Clear();
                // Opened read-only. If the key is missing, OpenSubKey gives null and the next line
                // throws, which the outer catch logs.
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(skey);
                foreach (String valuename in reg.GetValueNames())
                {
                    try
                    {
                        string fontfile = reg.GetValue(valuename) as string;
                        // A value that is not a string becomes null through "as", so it is skipped
                        // along with empty values.
                        if (String.IsNullOrEmpty(fontfile))
                            continue;

                        // The stored text is first tried as a path on its own, so entries holding
                        // a full path to an existing file are accepted here.
                        if (RegCoreLib.Utility.IOUtility.FileExists(fontfile))
                            continue;

                        // Otherwise the value is treated as a file name inside the fonts folder.
                        // Example: "arial.ttf" with a fonts folder of C:\Windows\Fonts is checked
                        // as C:\Windows\Fonts\arial.ttf.
                        string fullpath = string.Format(@"{0}\{1}", winfontspath.ToString(), fontfile);
                        if (!File.Exists(fullpath))
                        {
                            // Missing from the fonts folder too: recorded as a VALUE error on this
                            // key under the value's name.
                            ErrorList.Add(new RegistryError(true, "Fonts missing", reg, valuename, RegistryError.errtype.VALUE));
                        }
                    }
                    catch (Exception exc)
                    {
                        RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(exc);
                    }
                }
            }
            catch (Exception exc)
            {
                RegCoreLib.ErrLog.GarbezoLog.Instance.WriteLog(exc);
            }
        }
        #endregion



    }

}

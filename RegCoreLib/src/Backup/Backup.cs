/*
 * Builds a .reg backup of registry keys and values, and can import such a file back with regedit.
 * prepareToBackup must run first, because it sets the backup path in strNewFile and the scratch
 * path in strTempFile, and starts the backup with the regedit version header. ExportRegError hands
 * a key to ExportRegKey or a value to ExportRegValue. ExportRegKey has regedit export the key into
 * the scratch file, and ReadFromTemp copies that file into the backup. ExportRegValue writes
 * String and DWord values straight into the backup.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.IO;

namespace RegCoreLib.Backup
{
    public class Backup
    {
        /// <summary>
        /// Path of the backup .reg file, set by prepareToBackup; every export appends to it.
        /// </summary>
        private String strNewFile;
        /// <summary>
        /// Scratch file that regedit /E exports into; ReadFromTemp deletes it after copying its
        /// lines.
        /// </summary>
        private String strTempFile;


        /// <summary>
        /// ANSI GetShortPathName, used by GetShortFileName to turn a path into its 8.3 short form
        /// before the path goes on regedit's command line.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetShortPathNameA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern int GetShortPathName([MarshalAs(UnmanagedType.VBByRefStr)]
          ref String lpszLongPath,
          System.Text.StringBuilder lpszShortPath, int cchBuffer);

        /// <summary>
        /// Exports the error's key, or its value, by the error's type.
        /// </summary>
        public int ExportRegError(RegCleaner.RegistryError regErr)
        {
            // Any other error type falls through: nothing is written and 0 is returned.
            switch (regErr.Type)
            {
                case RegCleaner.RegistryError.errtype.KEY:
                    return ExportRegKey(regErr.HKey);
                case RegCleaner.RegistryError.errtype.VALUE:
                    return ExportRegValue(regErr.HKey, regErr.Value);
            }
            return 0;
        }

        public int ExportRegKey(Microsoft.Win32.RegistryKey hKey)
        {
            // The key name is wrapped in quotes so a name with spaces stays a single regedit
            // argument.
            string strPath = "\"" + hKey.Name + "\"";
            try
            {
                // GetShortPathName only resolves a path that exists, so the scratch file must be
                // present before GetShortFileName is called below.
                Utility.IOUtility.FileAppend(strTempFile, "");
                // regedit /E exports the key with all its subkeys. LoadShallFunction waits for
                // regedit to exit, so the file is complete before ReadFromTemp opens it.
                LoadShallFunction("regedit.exe", "/E "
                    + GetShortFileName(strTempFile)
                    + " "
                    + strPath, System.Diagnostics.ProcessWindowStyle.Normal);
                ReadFromTemp(strTempFile);
            }
            catch
            {
            }
            // Returns 0 whether the export worked or an exception was swallowed above.
            return 0;
        }

        public int ImportKey(string sInFile)
        {
            // /S makes regedit import without asking for confirmation; the result is 0 whatever
            // happens.
            LoadShallFunction("regedit.exe", " /S "
                    + GetShortFileName(sInFile), System.Diagnostics.ProcessWindowStyle.Normal);
            return 0;
        }


        public int ExportRegValue(Microsoft.Win32.RegistryKey hKey, String valueName)
        {
            string strValue = "";
            try
            {
                // Only String and DWord values are written, and other kinds write nothing. A value
                // name that doesn't exist makes GetValueKind throw, and the empty catch absorbs
                // it.
                switch (hKey.GetValueKind(valueName))
                {
                    case RegistryValueKind.String:
                        strValue = hKey.GetValue(valueName) as string;
                        // A blank line, then the key name in brackets, starts a new section in the
                        // backup.
                        Utility.IOUtility.FileAppend(strNewFile, "");
                        Utility.IOUtility.FileAppend(strNewFile, "[" + hKey.Name + "]");
                        // Backslashes are doubled and quotes escaped in the name and the data,
                        // because .reg syntax treats them as escapes.
                        Utility.IOUtility.FileAppend(strNewFile, "\"" + valueName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" + "=" + "\"" + strValue.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
                        break;
                    case RegistryValueKind.DWord:
                        // The boxed int is reinterpreted as uint, so negative values print in
                        // two's complement: -1 becomes ffffffff.
                        uint dwValue = unchecked((uint)(int)hKey.GetValue(valueName));
                        Utility.IOUtility.FileAppend(strNewFile, "");
                        Utility.IOUtility.FileAppend(strNewFile, "[" + hKey.Name + "]");
                        // The DWord is written in hex, eight digits, as .reg files read it.
                        Utility.IOUtility.FileAppend(strNewFile, "\"" + valueName.Replace("\\", "\\\\") + "\"" + "=dword:" + dwValue.ToString("x8"));
                        break;
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Skips the version header line that regedit writes, because the backup already starts
        /// with one, then deletes the scratch file so the next key export starts fresh.
        /// </summary>
        private void ReadFromTemp(string tempFile)
        {
            using (StreamReader sr = File.OpenText(tempFile))
            {
                String input;
                while ((input = sr.ReadLine()) != null)
                {
                    if (input != "Windows Registry Editor Version 5.00")
                    {
                        Utility.IOUtility.FileAppend(strNewFile, input);
                    }
                }
            }
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Process.Start launches the program and WaitForExit blocks until it ends; the returned
        /// string is always empty.
        /// </summary>
        private string LoadShallFunction(string path, string arguments, System.Diagnostics.ProcessWindowStyle style)
        {
            string strResult = "";
            Process Prc = new Process();
            try
            {
                Prc.StartInfo.FileName = path;
                Prc.StartInfo.UseShellExecute = false;
                Prc = Process.Start(path, arguments);
                Prc.WaitForExit();
            }
            finally
            {
                // Disposed in finally, so the handle is released even if waiting throws.
                Prc.Dispose();
            }
            return strResult;
        }

        private String GetShortFileName(string path)
        {
            // If the API call fails it returns 0, and the result is then an empty string.
            System.Text.StringBuilder shortFileNameBuffer = new System.Text.StringBuilder(1024);
            int length = GetShortPathName(ref path, shortFileNameBuffer, shortFileNameBuffer.Capacity);
            return shortFileNameBuffer.ToString(0, length);
        }

        /// <summary>
        /// Creates the backup file and sets up the temp path. The name is made from the two-digit
        /// hour, minute and second plus the short date with slashes removed. For example, 9:05:07
        /// gives "090507".
        /// </summary>
        public void prepareToBackup()
        {
            DateTime dt = DateTime.Now;
            int h = dt.Hour;
            int m = dt.Minute;
            int s = dt.Second;
            String time = h.ToString("00") + m.ToString("00") + s.ToString("00");
            // The date is read from the clock a second time, separately from dt above.
            String date = DateTime.Now.ToShortDateString();
            // Slashes can't appear in file names; other separators that the culture's short date
            // uses stay in.
            date = date.Replace("/", "");
            String Personalpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Backups are kept in a subfolder of the user's Documents folder, created on first
            // use.
            String tempFilePath = Path.Combine(Personalpath, "GarbeZo");
            if (!System.IO.Directory.Exists(tempFilePath))
            {
                System.IO.Directory.CreateDirectory(tempFilePath);
            }
            String fileName = "mf" + time + date + ".reg";
            strNewFile = Path.Combine(tempFilePath, fileName);
            strTempFile = Path.Combine(tempFilePath, "temp.reg");
            // GetBytes emits no byte order mark even with true, and the header is written without
            // a line ending.
            byte[] info = new UTF8Encoding(true).GetBytes("Windows Registry Editor Version 5.00");
            // File.Create overwrites an existing file of the same name, such as one made by two
            // calls within the same second.
            FileStream fs = File.Create(strNewFile);
            fs.Write(info, 0, info.Length);
            fs.Close();
        }
    }
}

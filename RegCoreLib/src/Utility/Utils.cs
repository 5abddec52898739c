using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace RegCoreLib.Utility
{
    /// <summary>
    /// File helpers of the System cleaners.
    /// </summary>
    public class Utils
    {
        [DllImport("kernel32.dll")]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

        const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

        /// <summary>
        /// Turns a size as the shell displays it ("12 bytes", "1.5 KB", "3,4 MB") into bytes.
        /// </summary>
        public static long COnvertBytes(string size)
        {
            if (string.IsNullOrEmpty(size))
            {
                return 0;
            }
            string[] parts = size.Trim().Split(new[] { ' ', '\u00a0' }, StringSplitOptions.RemoveEmptyEntries);
            double number = double.Parse(parts[0].Replace(',', '.'), CultureInfo.InvariantCulture);
            string unit = parts.Length > 1 ? parts[1].ToUpperInvariant() : "BYTES";
            long factor = 1;
            switch (unit)
            {
                case "KB": factor = 1L << 10; break;
                case "MB": factor = 1L << 20; break;
                case "GB": factor = 1L << 30; break;
                case "TB": factor = 1L << 40; break;
            }
            return (long)Math.Round(number * factor);
        }

        public static void ClearFolder(DirectoryInfo diPath)
        {
            FileDeletingManager.ClearFolder(diPath);
        }

        /// <summary>
        /// A file is locked when another handle keeps it from being opened exclusively.
        /// </summary>
        public static bool FileIsLocked(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        /// <summary>
        /// Asks Windows to delete the file at the next restart.
        /// </summary>
        public static void MarkFileToDeleteOnReboot(string fileName)
        {
            MoveFileEx(fileName, null, MOVEFILE_DELAY_UNTIL_REBOOT);
        }
    }
}

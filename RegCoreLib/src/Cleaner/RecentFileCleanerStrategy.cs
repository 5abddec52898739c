/*
 * Scan fills fileList with the .lnk files found directly in the Recent folder and records their
 * sizes, and delete removes exactly those files. Because delete empties the list, a second delete
 * without a new scan removes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// The shortcuts (*.lnk) in the user's Recent folder, which Windows adds for each file opened.
    /// </summary>
    public class RecentFileCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// Shared by scan and delete.
        /// </summary>
        private List<FileInfo> fileList = new List<FileInfo>();

        protected override void ImplementDelete()
        {
            foreach (FileInfo fileToDelete in fileList)
            {
                try
                {
                    fileToDelete.Delete();
                }
                catch (Exception e)
                {
                    GarbezoLog.Instance.WriteLog(e);
                }
            }
            // Emptied after every delete, including files that failed to delete.
            fileList.Clear();
        }

        protected override void ImplementScan()
        {
            // Emptied first so that repeated scans do not list the same file twice.
            fileList.Clear();
            try
            {
                string recent = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                DirectoryInfo di = new DirectoryInfo(recent);
                // Without a SearchOption only the top level is searched; subfolders are not
                // included.
                foreach (FileInfo fi in di.GetFiles("*.lnk"))
                {
                    fileList.Add(fi);
                    FileInfoDictionary.Add(fi.FullName, fi.Length);
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog(e);
            }
        }
    }
}

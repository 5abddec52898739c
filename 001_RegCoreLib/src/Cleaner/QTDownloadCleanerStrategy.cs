using System;
using System.IO;

using RegCoreLib.Utility;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Clears the folder where QuickTime keeps the media it downloaded.
    /// </summary>
    public class QTDownloadCleanerStrategy : BaseCleanerStrategy
    {
        private FileInfo[] fileArray;
        private DirectoryInfo di;

        protected override void ImplementDelete()
        {
            try
            {
                if (di != null)
                {
                    IOUtility.ClearFolder(di);
                }
            }
            catch (Exception ex)
            {
                ErrLog.GarbezoLog.Instance.WriteLog(ex);
            }
        }

        /// <summary>
        /// Lists every file under the folder, which is what ClearFolder removes. A missing folder
        /// is logged and leaves di null, so nothing is deleted.
        /// </summary>
        protected override void ImplementScan()
        {
            di = null;
            try
            {
                string targetPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"),
                    @"Local Settings\Application Data\Apple Computer\QuickTime\Downloads");
                DirectoryInfo folder = new DirectoryInfo(targetPath);
                fileArray = folder.GetFiles("*.*", SearchOption.AllDirectories);
                di = folder;

                foreach (FileInfo t in fileArray)
                {
                    FileInfoDictionary.Add(t.FullName, t.Length);
                }
            }
            catch (Exception ex)
            {
                ErrLog.GarbezoLog.Instance.WriteLog(ex);
            }
        }
    }
}

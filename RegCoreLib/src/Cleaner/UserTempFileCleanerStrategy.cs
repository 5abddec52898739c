/*
 * ImplementScan lists every file under the user's temp path, including subfolders. It adds each
 * file that Utils.FileIsLocked reports as not locked, keyed by full path with its length.
 * ImplementDelete passes the same folder to Utils.ClearFolder, so it depends on ImplementScan
 * having set di first.
 */
using System;

using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    public class UserTempFileCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// Set only by ImplementScan; stays null until a scan has run.
        /// </summary>
        DirectoryInfo di;

        protected override void ImplementDelete()
        {//func
            try
            {
                Utility.Utils.ClearFolder(di);
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }

        protected override void ImplementScan()
        {//func
            long fileSize = 0;

            string tmpPath = System.IO.Path.GetTempPath();
            di = new DirectoryInfo(tmpPath);
            try
            {
                // One exception, such as access denied in any subfolder, aborts the whole listing.
                // It is logged, and no files are added.
                FileInfo[] filesInDir = di.GetFiles("*.*", SearchOption.AllDirectories); //Get a list of all files in directory
                foreach (FileInfo fileInf in filesInDir)
                {
                    if (!Utility.Utils.FileIsLocked(fileInf.FullName))
                    {
                        fileSize = fileInf.Length;
                        FileInfoDictionary.Add(fileInf.FullName, fileSize);
                    }
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }

        }//func
    }//class
}

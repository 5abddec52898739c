#region Using directives

using System;
using System.IO;
using RegCoreLib.ErrLog;
using RegCoreLib.Utility;

#endregion

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Software cache cleaner for Window Temp folder.
    /// </summary>
    public class WindowTempFileCleanerStrategy : BaseCleanerStrategy
    {

        #region Private Fields

        //detailed folder information
        private DirectoryInfo di;

        #endregion

        #region Override Methods


        /// <summary>
        /// Delete all files under Window Temp folder.
        /// </summary>
        protected override void ImplementDelete()
        {
            try
            {
                // di is assigned only in ImplementScan, so a scan must run before delete.
                Utils.ClearFolder(di);
            }
            catch (Exception exc)
            {
                GarbezoLog.Instance.WriteLog(exc);
            }
        }

        /// <summary>
        /// Scan all files under Window Temp folder.
        /// </summary>
        protected override void ImplementScan()
        {
            long size = 0;

            //get Window Temp folder path
            string winTemp = System.Environment.GetEnvironmentVariable("SystemRoot");
            // The path is built from SystemRoot plus Temp.
            winTemp = winTemp + "\\Temp";
            di = new DirectoryInfo(winTemp);

            try
            {
                // Searches the whole tree. One unreadable subfolder throws and ends the scan,
                // keeping only what was added before it.
                FileInfo[] fileInfoArray = di.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (FileInfo fi in fileInfoArray)
                {
                    // Locked files are left out so that only deletable files are counted.
                    if (!Utils.FileIsLocked(fi.FullName))
                    {
                        size = fi.Length;
                        this.FileInfoDictionary.Add(fi.FullName, size);
                    }
                }
            }
            catch (Exception exc)
            {
                GarbezoLog.Instance.WriteLog(exc);
            }
        }
        #endregion
    }
}

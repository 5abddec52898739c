/*
 * Scan lists every file that matches Pattern in the folder named by Folder under the application
 * data folder, subfolders included, and records each with its size. Delete hands that same array
 * to FileDeletingManager. Subclasses change the target by overriding Folder and Pattern only.
 */
using System;
using System.IO;
using RegCoreLib.Utility;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Removes the files named cookies* (RealPlayer's cookies.txt) in every folder under
    /// %APPDATA%\Real\RealPlayer.
    /// </summary>
    class RPCookieCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// Null before any scan and after a failed one, and in that state ImplementDelete does
        /// nothing.
        /// </summary>
        protected FileInfo[] firstLevelFileInfoArray;

        /// <summary>
        /// The folder under the application data folder, and the pattern of the files removed there.
        /// </summary>
        protected virtual string Folder
        {
            // Starts with a backslash because it is appended to the application data path by plain
            // concatenation.
            get { return "\\Real\\RealPlayer"; }
        }

        protected virtual string Pattern
        {
            get { return "cookies*"; }
        }

        protected override void ImplementDelete()
        {
            if (firstLevelFileInfoArray != null)
            {
                FileDeletingManager.DeleteFiles(firstLevelFileInfoArray);
            }
        }

        protected override void ImplementScan()
        {
            // Reset first so that a failed scan cannot leave the previous scan's files to be
            // deleted.
            firstLevelFileInfoArray = null;
            try
            {
                string targetPath = System.Environment.GetFolderPath(
                                Environment.SpecialFolder.ApplicationData);
                targetPath = targetPath + this.Folder;

                DirectoryInfo directory = new DirectoryInfo(targetPath);
                // Throws when the folder is missing; the exception is logged and the array stays
                // null.
                firstLevelFileInfoArray = directory.GetFiles(
                        this.Pattern,
                        SearchOption.AllDirectories);
                foreach (FileInfo fi in firstLevelFileInfoArray)
                {
                    FileInfoDictionary.Add(fi.FullName, fi.Length);
                }
            }
            catch (Exception exc)
            {
                GarbezoLog.Instance.WriteLog(exc);
            }
        }

    }
}

using System;
using System.IO;
using RegCoreLib.Utility;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Removes the files named Cookies* (the Cookies folder's Cookies.plist) in every folder
    /// under %APPDATA%\Apple Computer\Safari.
    /// </summary>
    class SafariCookieCleanerStrategy : BaseCleanerStrategy
    {
        protected FileInfo[] firstLevelFileInfoArray;

        protected override void ImplementDelete()
        {
            if (firstLevelFileInfoArray != null)
            {
                FileDeletingManager.DeleteFiles(firstLevelFileInfoArray);
            }
        }

        protected override void ImplementScan()
        {
            firstLevelFileInfoArray = null;
            try
            {
                string targetPath = System.Environment.GetFolderPath(
                                Environment.SpecialFolder.ApplicationData);
                targetPath = targetPath + "\\Apple Computer\\Safari";

                DirectoryInfo directory = new DirectoryInfo(targetPath);
                firstLevelFileInfoArray = directory.GetFiles(
                        "Cookies*",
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

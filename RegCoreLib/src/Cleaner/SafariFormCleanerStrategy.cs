/*
 * Finds every file whose name starts with "Form" in the Safari folder under the roaming
 * application data directory and its subfolders. It records each path and size in the base class's
 * FileInfoDictionary, then later deletes those same files. ImplementScan has to run before
 * ImplementDelete, because delete hands over the array that scan filled.
 */
using System;
using System.IO;
using RegCoreLib.Utility;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    class SafariFormCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// Stays null until a scan gets past GetFiles, and a failed scan keeps whatever an earlier
        /// scan stored.
        /// </summary>
        protected FileInfo[] firstLevelFileInfoArray;

        protected override void ImplementDelete()
        {
            FileDeletingManager.DeleteFiles(firstLevelFileInfoArray);
        }

        protected override void ImplementScan()
        {
            try
            {
                string safariFormPath = System.Environment.GetFolderPath(
                                Environment.SpecialFolder.ApplicationData);
                safariFormPath = safariFormPath + "\\Apple Computer\\Safari";
                Console.WriteLine("Target directory: " + safariFormPath);

                DirectoryInfo directory = new DirectoryInfo(safariFormPath);
                // This count is only printed. DirectoryInfo.GetFiles throws when the folder is
                // missing, which skips the search and leaves the array as it was.
                Console.WriteLine("Files instide Target directory: " + directory.GetFiles().Length);
                firstLevelFileInfoArray = directory.GetFiles(
                        "Form*",
                        SearchOption.AllDirectories);
                foreach (FileInfo fi in firstLevelFileInfoArray)
                {
                    FileInfoDictionary.Add(fi.FullName, fi.Length);
                }
            }
            catch (Exception exc)
            {
                // Scan errors are written to the shared log and not rethrown, so the caller sees
                // only a shorter or empty dictionary.
                GarbezoLog.Instance.WriteLog(exc);
            }
        }

    }
}

/*
 * Gathers and deletes the stored chat message files of each account folder under a fixed folder in
 * the roaming application data directory. ImplementScan walks the account subfolders, skipping any
 * whose name contains Content or Pictures. It records chatmsg*.dbb files from each folder itself
 * and *.dat files anywhere under its chatsync folder, adding each to both fileList and
 * FileInfoDictionary. ImplementDelete removes exactly the files in fileList and then empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RegCoreLib.Cleaner
{
    class SkypeDataCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// Filled only by ImplementScan and cleared only by ImplementDelete, so scanning twice
        /// without deleting lists the same files twice.
        /// </summary>
        protected List<FileInfo> fileList;
        public SkypeDataCleanerStrategy()
            : base()
        {
            fileList = new List<FileInfo>();
        }

        protected override void ImplementDelete()
        {
            foreach (FileInfo fileToDelete in fileList)
            {
                try
                {
                    // Each failure is logged on its own and the loop continues, so one locked file
                    // does not stop the rest.
                    fileToDelete.Delete();
                }
                catch (Exception ex)
                {
                    ErrLog.GarbezoLog.Instance.WriteLog(ex);
                }
            }
            fileList.Clear();
        }

        protected override void ImplementScan()
        {
            // Any exception, such as a missing root folder, ends the whole scan, and files already
            // added stay listed.
            try
            {
                string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                targetPath += @"\Skype";
                DirectoryInfo diFolderPath = new DirectoryInfo(targetPath);
                foreach (DirectoryInfo subDirectoryItem in diFolderPath.GetDirectories())
                {
                    if (subDirectoryItem.Name.Contains("Content") || subDirectoryItem.Name.Contains("Pictures"))
                        continue;

                    FileInfo[] chatMsgItems = subDirectoryItem.GetFiles("chatmsg*.dbb");
                    foreach (FileInfo fileItem in chatMsgItems)
                    {
                        fileList.Add(fileItem);
                        FileInfoDictionary.Add(fileItem.FullName, fileItem.Length);
                    }  

                    targetPath = Path.Combine(subDirectoryItem.FullName, "chatsync");                    
                    // A profile without a chatsync folder has no .dat files to add.
                    DirectoryInfo chatSyncDir = new DirectoryInfo(targetPath);
                    if (!chatSyncDir.Exists)
                        continue;
                    chatMsgItems = chatSyncDir.GetFiles("*.dat", SearchOption.AllDirectories);

                    foreach (FileInfo fileItem in chatMsgItems)
                    {
                        fileList.Add(fileItem);
                        FileInfoDictionary.Add(fileItem.FullName, fileItem.Length);
                    }  
                }
            }
            catch (Exception ex)
            {
                ErrLog.GarbezoLog.Instance.WriteLog(ex);
            }
        }
    }
}

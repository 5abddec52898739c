/*
 * Finds and removes the files in two fixed folders under the roaming application data directory.
 * ImplementScan resolves both folders into di and di1 and records every file below each, at any
 * depth, with its size in FileInfoDictionary. ImplementDelete then empties those same folders, so
 * a scan must run first to set them; the two folders themselves are kept.
 */
using System;
using System.IO;

namespace RegCoreLib.Cleaner
{
    public class FPCookieCleanerStrategy : BaseCleanerStrategy
    {
        protected DirectoryInfo di;
        protected DirectoryInfo di1;

        protected override void ImplementDelete()
        {

            try
            {
                ClearFolder(di);
                ClearFolder(di1);
            }
            catch (Exception ex)
            {
                ErrLog.GarbezoLog.Instance.WriteLog(ex);
            }
        }

        protected override void ImplementScan()
        {
            try
            {
                string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                targetPath += @"\Macromedia\Flash Player\#SharedObjects";
                di = new DirectoryInfo(targetPath);

                // A missing first folder throws here, and the exception is only printed to the
                // console. di1 is then left unset, so the second folder is not scanned.
                FileInfo[] rgFiles = di.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (FileInfo fi in rgFiles)
                {
                    FileInfoDictionary.Add(fi.FullName, fi.Length);
                }

                targetPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                targetPath += @"\Macromedia\Flash Player\macromedia.com";
                di1 = new DirectoryInfo(targetPath);
                rgFiles = di1.GetFiles("*.*", SearchOption.AllDirectories);
                foreach (FileInfo fi in rgFiles)
                {
                    FileInfoDictionary.Add(fi.FullName, fi.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the top-level files, then empties each subfolder recursively before deleting it.
        /// A failed file delete propagates to the caller, while a failed folder delete is only
        /// printed and the loop goes on.
        /// </summary>
        private static void ClearFolder(DirectoryInfo diPath)
        {
            foreach (FileInfo fi in diPath.GetFiles())
            {
                fi.Delete();
            }
            foreach (DirectoryInfo di in diPath.GetDirectories())
            {
                ClearFolder(di);
                try
                {
                    Directory.Delete(di.FullName, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}

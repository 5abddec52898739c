/*
 * Static helpers that delete files and folders. Every failure is written to GarbezoLog and none is
 * rethrown. The array overloads keep going after a failed item. ClearFolder removes files at every
 * level but leaves the folders themselves. DeleteFolder removes a folder and everything under it.
 */
using System;
using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Utility
{
    public class FileDeletingManager
    {
        /// <summary>
        /// Returns true even when some or all of the deletions failed.
        /// </summary>
        public static bool DeleteFiles(string[] paths)
        {
            foreach (string path in paths)
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception e)
                {
                    GarbezoLog.Instance.WriteLog (e);
                }
            }

            // The result does not reflect failures; those appear only in the log.
            return true;
        }


        public static void DeleteFiles(FileInfo[] fiArray)
        {                        
            foreach (FileInfo fi in fiArray)
            {
                try
                {
                    fi.Delete();
                }
                catch (Exception e)
                {
                    GarbezoLog.Instance.WriteLog (e);
                }
             }
        }

        /**
         * Method untuk men-delete isi direktori
         */
        public static void ClearFolder(DirectoryInfo diPath)
        {
            try
            {
                // The first file that fails to delete jumps to the catch. The rest of this
                // folder's files and all of its subfolders are then skipped.
                FileInfo[] fiArray = diPath.GetFiles(); //Get a list of all files in directory
                foreach (FileInfo fi in fiArray)
                {
                    fi.Delete();
                }

                DirectoryInfo[] diArray = diPath.GetDirectories();  //Get a list of all sub directories
                foreach (DirectoryInfo di in diArray)
                {                    
                    // Each recursive call has its own catch, so a failure in one subfolder still
                    // lets its sibling folders be cleared.
                    ClearFolder(di);
                }            
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }
        
        /**
         * Method untuk men-delete direktori
        */
        public static void DeleteFolder(DirectoryInfo diPath)
        {
            try
            {
                // Passing true deletes all files and subfolders as well. A failure is logged and
                // not retried.
                diPath.Delete(true);
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }

        public static void DeleteFile(FileInfo fileInfo)
        {
            try
            {
                fileInfo.Delete();
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }
    }
}

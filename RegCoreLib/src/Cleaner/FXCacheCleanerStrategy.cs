/*
 * Records and clears the cache files of a single browser profile under the local application data
 * directory. ImplementScan looks for profile folders named *.default. Only when exactly one exists
 * does it point di at that profile's Cache subfolder and record the folder's top-level files with
 * their sizes. ImplementDelete empties whatever folder di holds, and does nothing when di is null.
 */
using System;
using System.IO;

using RegCoreLib.Utility;

namespace RegCoreLib.Cleaner
{
    public class FXCacheCleanerStrategy : BaseCleanerStrategy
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

        protected override void ImplementScan()
        {
            try
            {
                string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                targetPath += @"\Mozilla\Firefox\Profiles\";
                di = new DirectoryInfo(targetPath);
                DirectoryInfo[] ffDirs =  di.GetDirectories("*.default");

                // With zero profiles or several, nothing is scanned or deleted.
                if (ffDirs.Length != 1)
                {
                    di = null;
                    return;
                }

                // targetPath already ends in a backslash, so a profile folder named p.default
                // gives ...\Profiles\p.default\Cache.
                targetPath = targetPath + ffDirs[0].Name + "\\Cache";
                di = new DirectoryInfo(targetPath);
                fileArray = di.GetFiles();
                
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

using System;
using System.IO;

using RegCoreLib.Utility;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Clears the Cache folder of Chrome's Default profile.
    /// </summary>
    public class GCCacheCleanerStrategy : BaseCleanerStrategy
    {
        private FileInfo[] fileArray;
        private DirectoryInfo di;

        /// <summary>
        /// The folder whose files are listed and removed.
        /// </summary>
        protected virtual string TargetPath
        {
            get
            {
                return Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"),
                    @"Local Settings\Application Data\Google\Chrome\User Data\Default\Cache");
            }
        }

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
                DirectoryInfo folder = new DirectoryInfo(TargetPath);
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

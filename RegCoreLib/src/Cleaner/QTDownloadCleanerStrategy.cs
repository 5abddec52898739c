using System;
using System.IO;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Clears the folder where QuickTime keeps the media it downloaded.
    /// </summary>
    public class QTDownloadCleanerStrategy : GCCacheCleanerStrategy
    {
        protected override string TargetPath
        {
            get
            {
                return Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"),
                    @"Local Settings\Application Data\Apple Computer\QuickTime\Downloads");
            }
        }
    }
}

/*
 * Shared, lazily created helper object with a recursive walk over a folder tree.
 */
using System;
using System.Collections.Generic;
using RegCoreLib.Utility;
using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    public class IECleanerStrategySupport
    {
        SortedList<string, string> links = new SortedList<string, string>();
        SortedList<string, string> shortlinks = new SortedList<string, string>();
        SortedList<string, string> imagelinks = new SortedList<string, string>();
        SortedList<string, string> otherlinks = new SortedList<string, string>();

		private static IECleanerStrategySupport instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static IECleanerStrategySupport GetInstance()
        {
            if (instance == null)
            {
				instance = new IECleanerStrategySupport();
            }
            return instance;
        }
		/// <summary>
		/// Visits subfolders depth-first. Each recursive call catches its own errors, so a failure
		/// listing one folder is logged and ends only that level while the walk of its siblings
		/// continues.
		/// </summary>
		public void ClearFolder(DirectoryInfo diPath)
		{
			try
			{
                foreach (DirectoryInfo di in diPath.GetDirectories())
                {
                    ClearFolder(di);
                }
			   }
			   catch (Exception ex)
			{
				GarbezoLog.Instance.WriteLog(ex);
			}

		}

    }
}

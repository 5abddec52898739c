/*
 * Keeps one shared error log per process, appending timestamped entries to a file under a folder
 * named "log" relative to the current directory. The date part of the file name is fixed when the
 * instance is built, so a process that runs past midnight keeps writing to the first day's file.
 * Both WriteLog overloads open and close the file on each call and drop any failure, so logging
 * never throws to the caller.
 */
using System;
using System.IO;

namespace RegCoreLib.ErrLog
{
    /// <summary>
    /// Process-wide error log. It appends to a file named garbezo_ plus the date, inside a log
    /// folder.
    /// </summary>
    public class GarbezoLog
    {
        
        protected string nameOfLog;
        protected string version;
        protected string logFolderPath;
        private static GarbezoLog instance;
        /// <summary>
        /// Builds the date stamp as year, two-digit month, two-digit day. Example: month 3 and day
        /// 7 become "03" and "07", so the stamp ends in "0307".
        /// </summary>
        private GarbezoLog()
        {
            try
            {
                nameOfLog = "garbezo";
                String tempMon = "" + DateTime.Now.Month;
                if (tempMon.Length == 1)
                {
                     tempMon = "0" + tempMon;
                }
                String tempDate = "" + DateTime.Now.Day;
                if (tempDate.Length == 1)
                {
                     tempDate = "0" + tempDate;
                }
                version = "" + DateTime.Now.Year + tempMon + tempDate;
                // A relative path resolves against the process's current directory at the time of
                // each write, not against the executable's folder.
                logFolderPath = "log";
                DirectoryInfo di = new DirectoryInfo(logFolderPath);
                if (!di.Exists)
                {
                    di.Create();
                }
                logFolderPath = logFolderPath + "/";
            }
            catch
            {
                // If creating the folder fails, the prefix becomes empty and log files are written
                // directly in the current directory.
                logFolderPath = "";
            }            
        }
        
        
        
        /// <summary>
        /// The null check and the creation both happen under packlock, so concurrent first calls
        /// still build only one instance.
        /// </summary>
        public static GarbezoLog Instance
        {            
            get
            {
                lock (packlock)
                {
                    if (GarbezoLog.instance == null)
                    {
                        GarbezoLog.instance = new GarbezoLog();
                    }
                    return GarbezoLog.instance;
                }
            }
        }
       

        /// <summary>
        /// Each entry is a long-date and long-time line, the message, the stack trace and a dashed
        /// separator.
        /// </summary>
        public void WriteLog(Exception ex)
        {
            try
            {
                using (StreamWriter write = File.AppendText(logFolderPath + nameOfLog +
                    "_" + version + ".log"))
                {
                    write.WriteLine(DateTime.Now.ToLongDateString() + " " +
                        DateTime.Now.ToLongTimeString());
                    write.WriteLine(ex.Message);
                    write.WriteLine(ex.StackTrace);
                    write.WriteLine("-------------------------------------------------------");
                }
            }
            catch (Exception exc)
            {
                // A caught exception is never null, so this always returns and the failure to
                // write is silently dropped.
                if (exc != null)
                    return;
            }
        }

        /// <summary>
        /// Same entry layout as the Exception overload, with the given text in place of the message
        /// and stack trace.
        /// </summary>
        public void WriteLog(string str)
        {
            try
            {
                using (StreamWriter write = File.AppendText(logFolderPath + nameOfLog +
                    "_" + version + ".log"))
                {
                    write.WriteLine(DateTime.Now.ToLongDateString() + " " +
                        DateTime.Now.ToLongTimeString());
                    write.WriteLine(str);
                    write.WriteLine("-------------------------------------------------------");
                }
            }
            catch (Exception exc)
            {
                if (exc != null)
                    return;
            }
        }


        /// <summary>
        /// Static field initialisers run before any static member is used, so the lock exists
        /// before the first Instance read even though it is declared last.
        /// </summary>
        private static readonly Object packlock = new Object();
    }
}

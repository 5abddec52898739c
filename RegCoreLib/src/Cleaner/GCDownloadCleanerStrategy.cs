/*
 * Targets the download records kept in a browser's SQLite History database under the user profile.
 * ImplementScan only notes that the database file exists, recording it with a size of 0, while
 * ImplementDelete runs a DELETE on its downloads table. Each method rebuilds the path itself, so
 * deletion does not depend on a prior scan. The database file stays in place, and only the table's
 * rows are removed.
 */
using System;
using System.Linq;
using System.IO;

using System.Data.SQLite;

namespace RegCoreLib.Cleaner
{
    class GCDownloadCleanerStrategy : BaseCleanerStrategy
    {

        protected override void ImplementDelete()
        {
            try
            {
                String path = @"Local Settings\Application Data\Google\Chrome\User Data\Default";
                // The relative path is joined to the USERPROFILE variable. If that variable is
                // unset, Path.Combine receives null and throws, and the outer catch logs it.
                String targetPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), path);
                DirectoryInfo diFolderPath = new DirectoryInfo(targetPath);
                string databasePath = diFolderPath.FullName + "\\History";
            
                if (File.Exists(databasePath))
                {

                    using (SQLiteConnection cn = new SQLiteConnection(@"Data Source=" + databasePath))
                    {
                        using (SQLiteCommand cmd = cn.CreateCommand())
                        {
                            cmd.CommandText = "DELETE from downloads;";
                            // SQLite errors from opening or executing are logged here, and other
                            // exceptions reach the outer catch. Disposing the connection closes it
                            // even when Close is skipped.
                            try
                            {
                                cn.Open();
                                cmd.ExecuteNonQuery();
                                cn.Close();
                            }
                            catch (SQLiteException ex)
                            {
                                ErrLog.GarbezoLog.Instance.WriteLog(ex);
                            }
                        }
                    }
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
                String path = @"Local Settings\Application Data\Google\Chrome\User Data\Default";
                String targetPath = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), path);
                DirectoryInfo diFolderPath = new DirectoryInfo(targetPath);
                string databasePath = diFolderPath.FullName + "\\History";

                if (File.Exists(databasePath))
                {
                    FileInfoDictionary.Add(databasePath, 0);
                }
            }
            catch (Exception ex)
            {
                ErrLog.GarbezoLog.Instance.WriteLog(ex);
            }
        }
    }
}

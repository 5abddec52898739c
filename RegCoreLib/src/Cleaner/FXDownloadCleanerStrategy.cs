/*
 * Scan and delete each locate the database afresh through GetDownloadsDatabase, so neither depends
 * on the other having run. Scan reads every row of moz_downloads and records each one as a text
 * key of size 0. Delete empties the whole table without consulting what the scan recorded. Errors
 * are written to the log and are not thrown out of either method.
 */
using System;
using System.IO;

using System.Data.SQLite;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Empties moz_downloads in downloads.sqlite, where Firefox 3 keeps its download history, of
    /// the one profile whose folder name ends in ".default", as the history cleaner finds it.
    /// </summary>
    class FXDownloadCleanerStrategy : BaseCleanerStrategy
    {
        /// <summary>
        /// The downloads database of the single *.default profile, or null when there is none.
        /// </summary>
        private static string GetDownloadsDatabase()
        {
            string defaultUri = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // Ends in a backslash so that the profile folder name can be appended by plain
            // concatenation below.
            defaultUri = defaultUri + @"\Mozilla\Firefox\Profiles\";

            DirectoryInfo dr = new DirectoryInfo(defaultUri);
            // Throws when the Profiles folder is missing; both callers run this inside a try that
            // logs the exception.
            DirectoryInfo[] lDr = dr.GetDirectories("*.default");

            // Zero or several matching profiles both give null, so no profile is picked when the
            // match is ambiguous.
            if (lDr.Length != 1)
            {
                return null;
            }

            defaultUri = defaultUri + lDr[0].Name + @"\downloads.sqlite";
            // A profile without the database file also gives null.
            return File.Exists(defaultUri) ? defaultUri : null;
        }

        protected override void ImplementDelete()
        {
            try
            {
                string defaultUri = GetDownloadsDatabase();
                // No database means nothing to delete, and unlike the scan this case is not
                // logged.
                if (defaultUri == null)
                {
                    return;
                }

                using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                {
                    using (SQLiteCommand fmd = connect.CreateCommand())
                    {
                        // Removes every row, including rows added since the scan.
                        fmd.CommandText = @"DELETE from moz_downloads;";

                        try
                        {
                            // SQLite failures are logged by the inner catch; any other exception
                            // reaches the outer catch.
                            connect.Open();
                            fmd.ExecuteNonQuery();
                        }
                        catch (SQLiteException e)
                        {
                            GarbezoLog.Instance.WriteLog(e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog(e);
            }
        }

        protected override void ImplementScan()
        {
            try
            {
                string defaultUri = GetDownloadsDatabase();
                if (defaultUri == null)
                {
                    GarbezoLog.Instance.WriteLog("No downloads.sqlite in a single *.default profile");
                    return;
                }

                using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                {
                    using (SQLiteCommand fmd = connect.CreateCommand())
                    {
                        fmd.CommandText = @"select * from moz_downloads;";

                        try
                        {
                            connect.Open();
                            SQLiteDataReader sRead = fmd.ExecuteReader();
                            while (sRead.Read())
                            {
                                // Columns are joined in table order: a row of 1, a.zip and 200
                                // becomes "{1, a.zip, 200}". With a single column the loop is
                                // skipped and the result is "{x}".
                                string st = "{";
                                for (int j = 0; j < sRead.FieldCount - 1; j++)
                                {
                                    st += sRead.GetValue(j) + ", ";
                                }

                                st += sRead.GetValue(sRead.FieldCount - 1);
                                st += "}";
                                // The size is 0 because each entry is a table row, not a file.
                                FileInfoDictionary.Add(st, 0);
                            }

                            // Closes the connection as soon as reading ends; the using block
                            // disposes it as well.
                            connect.Close();
                        }
                        catch (SQLiteException e)
                        {
                            GarbezoLog.Instance.WriteLog(e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog(e);
            }
        }
    }
}

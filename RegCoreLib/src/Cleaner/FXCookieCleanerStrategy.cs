/*
 * Finds the Firefox profile folder under the roaming application data folder, takes the first
 * subfolder matching "*.default", and works on the cookies.sqlite database inside it.
 * ImplementScan reads every row of moz_cookies, turns each row into text such as "{v1, v2, v3}",
 * and adds it to FileInfoDictionary with a value of 0. ImplementDelete removes every row from
 * moz_cookies. Each method builds the path on its own, so they share no state and can be called in
 * either order.
 */
using System;
using System.Linq;


using System.IO;
using RegCoreLib.Utility;

using System.Data.SQLite;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    class FXCookieCleanerStrategy : BaseCleanerStrategy
    {
        protected override void ImplementDelete()
        {
            try
            {
                //get mozilla root directory                       
                string defaultUri = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                defaultUri = defaultUri + @"\Mozilla\Firefox\Profiles\";

                //get default firefox directory
                DirectoryInfo dr = new DirectoryInfo(defaultUri);
                // If no folder matches, lDr[0] throws IndexOutOfRangeException. If the Profiles
                // folder is missing, GetDirectories throws. The outer catch logs either case and
                // nothing is scanned or deleted. When several folders match, only the first one
                // returned is used.
                DirectoryInfo[] lDr = dr.GetDirectories("*.default");

                // For a profile named "x1.default" the path becomes
                // "...\Mozilla\Firefox\Profiles\x1.default\cookies.sqlite".
                defaultUri = defaultUri + lDr[0].Name + @"\cookies.sqlite"; // already exist in *.default                

                //delete                
                if (File.Exists(defaultUri))
                {
                    using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                    {
                        using (SQLiteCommand fmd = connect.CreateCommand())
                        {
                            fmd.CommandText = @"DELETE from moz_cookies;";

                            // Only SQLiteException is caught here, and it goes to the console, not
                            // the log. Any other exception falls through to the outer catch, which
                            // logs it.
                            try
                            {
                                connect.Open();
                                fmd.ExecuteNonQuery();
                                // If ExecuteNonQuery throws, this Close is skipped, but the using
                                // block still disposes the connection.
                                connect.Close();
                            }
                            catch (SQLiteException e)
                            {
                                System.Console.WriteLine(e.Message);
                            }
                        }//end using
                    }//end using
                }//end if
            }//try
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }

        protected override void ImplementScan()
        {
            try
            {
                //get mozilla root directory                       
                string defaultUri = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                defaultUri = defaultUri + @"\Mozilla\Firefox\Profiles\";

                //get default firefox directory
                DirectoryInfo dr = new DirectoryInfo(defaultUri);
                DirectoryInfo[] lDr = dr.GetDirectories("*.default");

                defaultUri = defaultUri + lDr[0].Name + @"\cookies.sqlite"; // already exist in *.default                

                if (File.Exists(defaultUri))
                {
                    using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                    {
                        using (SQLiteCommand fmd = connect.CreateCommand())
                        {
                            fmd.CommandText = @"Select * from moz_cookies;";

                            connect.Open();
                            SQLiteDataReader sRead = fmd.ExecuteReader();
                            while (sRead.Read())
                            {
                                string st = "{";
                                // Every column except the last gets a trailing ", ", and the last
                                // is added bare. A row (5, "x", "y") becomes "{5, x, y}".
                                for (int i = 0; i < sRead.FieldCount - 1; i++)
                                {
                                    st += sRead.GetValue(i) + ", ";
                                }

                                st += sRead.GetValue(sRead.FieldCount - 1);
                                st += "}";
                                // The value is 0 because a row has no file size. If the same text
                                // comes up twice and Add throws, the outer catch logs it and the
                                // scan stops. Rows added before that stay in the dictionary.
                                FileInfoDictionary.Add(st, 0);
                            }

                            connect.Close();


                        }//end using
                    }//end using
                }//end if
            }//try
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }

        }
    }
}

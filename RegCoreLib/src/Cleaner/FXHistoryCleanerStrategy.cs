/*
 * Works like the cookie cleaner, but on places.sqlite and its moz_places table. It acts only when
 * exactly one "*.default" profile folder exists and the database file is present. Otherwise both
 * methods return silently. ImplementScan adds each moz_places row as text "{v1, ..., vn}" with a
 * value of 0. ImplementDelete empties moz_places. SQLite errors and any other exceptions are
 * written to GarbezoLog.
 */
using System;
using System.Linq;

using System.IO;
using RegCoreLib.Utility;


using System.Data.SQLite;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
    class FXHistoryCleanerStrategy : BaseCleanerStrategy
    {
        protected override void ImplementDelete()
        {//func
             //baca path direktori firefoxnya                        
            try
            {
                //get mozilla root directory                       
                string defaultUri = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                defaultUri = defaultUri + @"\Mozilla\Firefox\Profiles\";

                //get default firefox directory
                DirectoryInfo dr = new DirectoryInfo(defaultUri);
                DirectoryInfo[] lDr = dr.GetDirectories("*.default");

                // Zero matching folders or more than one both cause a silent return, so no profile
                // is guessed.
                if (lDr.Length != 1)
                {
                    return;
                }

                // Example: "...\Profiles\x1.default\places.sqlite".
                defaultUri = defaultUri + lDr[0].Name + @"\places.sqlite"; // already exist in *.default                

                if (!File.Exists(defaultUri))
                {
                    return;
                }

                //delete                                
                using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                {
                    using (SQLiteCommand fmd = connect.CreateCommand())
                    {
                        // Only the moz_places rows are removed; other tables in places.sqlite are
                        // not touched here.
                        fmd.CommandText = @"DELETE from moz_places;";

                        try
                        {
                            connect.Open();
                            // There is no explicit Close; the using block disposes the connection
                            // when the block ends.
                            fmd.ExecuteNonQuery();
                        }
                        catch (SQLiteException e)
                        {
                            GarbezoLog.Instance.WriteLog (e);
                        }
                    }//end using
                }//end using
            }//try
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }//func

        protected override void ImplementScan()
        {//func
            int i = 0;

            try
            {
                //get mozilla root directory                       
                string defaultUri = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                defaultUri = defaultUri + @"\Mozilla\Firefox\Profiles\";

                //get default firefox directory
                DirectoryInfo dr = new DirectoryInfo(defaultUri);
                DirectoryInfo[] lDr = dr.GetDirectories("*.default");

                if (lDr.Length != 1)
                {
                    return;
                }

                defaultUri = defaultUri + lDr[0].Name + @"\places.sqlite"; // already exist in *.default                

                if (!File.Exists(defaultUri))
                {
                    return;
                }

                using (SQLiteConnection connect = new SQLiteConnection("Data Source=" + defaultUri))
                {
                    using (SQLiteCommand fmd = connect.CreateCommand())
                    {
                        fmd.CommandText = @"select * from moz_places;";

                        try
                        {
                            connect.Open();
                            SQLiteDataReader sRead = fmd.ExecuteReader();
                            while(sRead.Read())
                            {
                                i++;
                                string st = "{";
                                // Columns 0 to n-2 each get ", ", and the last column closes the
                                // text. A three-column row (1, "u", "t") gives "{1, u, t}".
                                for(int j = 0 ; j< sRead.FieldCount -1;j++)
                                {
                                    st += sRead.GetValue(j) + ", ";
                                }

                                st += sRead.GetValue(sRead.FieldCount-1);
                                st += "}";
                                // Each row becomes one key with value 0. If Add throws on a
                                // repeated key, the exception is not a SQLiteException, so the
                                // outer catch logs it and the rows already added stay.
                                FileInfoDictionary.Add(st, 0);
                            }

                            connect.Close();
                        }
                        catch (SQLiteException e)
                        {
                            // A failure to open the database or read from it is logged, and the
                            // scan ends with whatever rows were added so far.
                            GarbezoLog.Instance.WriteLog (e);
                        }
                    }//end using
                }//end using
            }//try
            catch (Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }//func
    }//class
}

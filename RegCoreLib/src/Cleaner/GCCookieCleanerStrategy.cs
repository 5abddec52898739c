/*
 * Reads and empties a browser cookie SQLite database found under the user profile folder.
 * ImplementScan builds the database path, stores it in filepath, selects every row of the cookies
 * table and adds each row to FileInfoDictionary with value 0. Each row is formatted as "{col1,
 * col2, ...}". ImplementDelete reuses that stored path, so it does nothing until a scan has set
 * filepath to an existing file. SQLite errors in either step are logged and not rethrown.
 */
using System;
using RegCoreLib.ErrLog;
using System.Data.SQLite;
using System.IO;

namespace RegCoreLib.Cleaner
{
	internal class GCCookieCleanerStrategy : BaseCleanerStrategy
	{
		/// <summary>
		/// Set by ImplementScan and read by ImplementDelete; it stays null until a scan has run.
		/// </summary>
		protected string filepath;

		/// <summary>
		/// Both fields are reassigned by the using blocks on each call and disposed when the block
		/// ends.
		/// </summary>
		protected SQLiteConnection conn;
		protected SQLiteCommand cmd;
		
		protected override void ImplementDelete()
		{
			if (filepath != null && File.Exists(filepath))
			{
				using (conn = new SQLiteConnection("Data Source=" + filepath))
				{
					using (cmd = conn.CreateCommand())
					{
						// Removes all rows but leaves the table itself in place.
						cmd.CommandText = "DELETE from cookies;";
						try
						{
                            conn.Open();
							cmd.ExecuteNonQuery();
							conn.Close();
						}
						catch (SQLiteException ex)
						{
							GarbezoLog.Instance.WriteLog(ex);
						}
                      
					}
				}
			}
		}
		
		protected override void ImplementScan()
		{
			string profilePath;
			profilePath = System.IO.Path.Combine(Environment.GetEnvironmentVariable(
                "USERPROFILE"), "Local Settings\\Application Data\\Google\\Chrome\\User Data\\Default");

			DirectoryInfo dinfo = new DirectoryInfo(profilePath);

			// The file name is joined with a literal backslash rather than Path.Combine.
			filepath = dinfo.FullName + @"\Cookies";
			SQLiteDataReader sqlite_datareader;
			String cookie;
			int fieldIndex;
			
			if (filepath != null && File.Exists(filepath))
			{
				
				using (conn = new SQLiteConnection("Data Source=" + filepath))
				{
					using (cmd = conn.CreateCommand())
					{
						cmd.CommandText = "SELECT * from cookies;";
						
						try
						{
                            conn.Open();
							sqlite_datareader = cmd.ExecuteReader();
							
							while (sqlite_datareader.Read())
							{
								cookie = "{";
								// The loop stops one column short so the last value is appended
								// without a trailing separator; with columns a, b, c the entry
								// becomes "{a, b, c}".
								for (fieldIndex = 0; fieldIndex < sqlite_datareader.FieldCount-1; fieldIndex++)
								{
									cookie += (sqlite_datareader.GetValue(fieldIndex) + ", ");
								}
								cookie+= (sqlite_datareader.GetValue( sqlite_datareader.FieldCount-1));
								cookie += "}";

								FileInfoDictionary.Add(cookie, 0);
							}
							
							conn.Close();
						}
                        catch (SQLiteException ex)
                        {
                            GarbezoLog.Instance.WriteLog(ex);
                        }
					}
				}
			}
		}
	}
}

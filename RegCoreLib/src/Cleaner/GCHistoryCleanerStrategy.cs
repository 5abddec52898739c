using System;
using RegCoreLib.ErrLog;
using System.Data.SQLite;
using System.IO;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// Reads and clears the urls table of Chrome's History database in the Default profile folder
	/// under the user profile.
	/// </summary>
	internal class GCHistoryCleanerStrategy : BaseCleanerStrategy
	{
		protected string filepath;

		protected SQLiteConnection conn;
		protected SQLiteCommand cmd;

		/// <summary>
		/// Depends on filepath being set by ImplementScan; before a scan it is null and nothing is
		/// deleted.
		/// </summary>
		protected override void ImplementDelete()
		{
			if (filepath != null && File.Exists(filepath))
			{
				using (conn = new SQLiteConnection("Data Source=" + filepath))
				{
					using (cmd = conn.CreateCommand())
					{
						cmd.CommandText = "DELETE from urls;";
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
			string profilePath = System.IO.Path.Combine(Environment.GetEnvironmentVariable(
				"USERPROFILE"), "Local Settings\\Application Data\\Google\\Chrome\\User Data\\Default");

			DirectoryInfo dinfo = new DirectoryInfo(profilePath);

			filepath = dinfo.FullName + @"\History";
			SQLiteDataReader sqlite_datareader;
			String url;
			int fieldIndex;

			if (File.Exists(filepath))
			{
				using (conn = new SQLiteConnection("Data Source=" + filepath))
				{
					using (cmd = conn.CreateCommand())
					{
						cmd.CommandText = "SELECT * from urls;";

						try
						{
							conn.Open();
							sqlite_datareader = cmd.ExecuteReader();

							while (sqlite_datareader.Read())
							{
								// One "{a, b, c}" entry per row, columns in table order.
								url = "{";
								for (fieldIndex = 0; fieldIndex < sqlite_datareader.FieldCount - 1; fieldIndex++)
								{
									url += (sqlite_datareader.GetValue(fieldIndex) + ", ");
								}
								url += (sqlite_datareader.GetValue(sqlite_datareader.FieldCount - 1));
								url += "}";

								FileInfoDictionary.Add(url, 0);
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
			else
			{
				GarbezoLog.Instance.WriteLog("Chrome history not found: " + filepath);
			}
		}
	}
}

/*
 * Clears the Windows Media Player recent-file and recent-URL lists, which are kept as values under
 * two HKCU keys. ImplementScan records each value as the key's full name plus the value name, with
 * size 0. ImplementDelete opens the same two keys with write access and removes their values,
 * leaving the keys themselves in place. A key that does not exist is skipped by both methods.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RegCoreLib.Cleaner
{
	class WMHistoryCleanerStrategy : BaseCleanerStrategy
	{
		protected override void ImplementDelete()
		{
			// Opened with write access so that DeleteValue is allowed; the result is null when the
			// key is absent.
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Player\\RecentFileList", true);          
	      
			try
			{	
				if (key != null)
				{
					string[] valuenames = key.GetValueNames();

					for (int i = 0; i < valuenames.Length; i++) {
						string valname = valuenames[i];

						// This overload throws if the value is gone, and the catch then skips the
						// URL list below as well.
						key.DeleteValue(valname);
					}
					key.Close();
				}
	           
				key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Player\\RecentURLList", true);

				if (key != null)
				{
					string[] valuenames = key.GetValueNames();

					for (int i = 0; i < valuenames.Length; i++) {
						string valname = valuenames[i];

						key.DeleteValue(valname);
					}
					key.Close();
				}
	            
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
			
			
		}
		protected override void ImplementScan()
		{

			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Player\\RecentFileList");           


			// An exception ends the scan at that point; entries added before it remain.
			try
			{
				if (key != null)
				{
					string[] valuenames = key.GetValueNames();

					for (int i = 0; i < valuenames.Length; i++) {
						string valname = valuenames[i];
						// key.ToString() gives the full key name starting with HKEY_CURRENT_USER,
						// so each entry reads that name, a backslash, then the value name.
						string valpath = key.ToString() + "\\" + valname;

						// A registry value has no file size, so 0 is stored.
						FileInfoDictionary.Add(valpath, 0);
					}

					key.Close();
				}
				key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\MediaPlayer\\Player\\RecentURLList");

				if (key != null)
				{
					string[] valuenames = key.GetValueNames();

					for (int i = 0; i < valuenames.Length; i++) {
						string valname = valuenames[i];
						string valpath = key.ToString() + "\\" + valname;

						FileInfoDictionary.Add(valpath, 0);
					}

					key.Close();
				}
	            
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
			
			
		}
	}
}

using System.Collections.Generic;
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace RegCoreLib.Cleaner
{
	public class ExpRunHistoryCleanerStrategy:BaseCleanerStrategy
	{
	
		/// <summary>
		/// Filled by ImplementScan. Delete removes exactly these names, not values added after the
		/// scan.
		/// </summary>
		private List<string> valueList;
		private RegistryKey regKey;

		/// <summary>
		/// The key under HKCU whose values are listed and removed.
		/// </summary>
		protected virtual string KeyPath
		{
			get { return "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\RunMRU"; }
		}
		
		protected override void ImplementDelete()
		{
			try
			{
				regKey = Registry.CurrentUser.OpenSubKey(KeyPath, true);
				
				// A name that no longer exists is passed over, and the loop goes on with the rest.
				foreach (string name in valueList) {
					regKey.DeleteValue(name, false);
				}
				
				regKey.Close();
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
			
		}

		protected override void ImplementScan()
		{
			
			valueList = new List<string>();
	        
			regKey = Registry.CurrentUser.OpenSubKey(KeyPath);
			
			
			try
			{
				string valname;
				
				// If the key is absent, regKey is null. The exception is logged and valueList stays
				// empty.
				string[] valuenames = regKey.GetValueNames();

	            for (int i = 0; i < valuenames.Length; i++)
	            {
	                valname = valuenames[i];

	                // The entry reads as key name, backslash, value name, then the value's data in
	                // square brackets.
	                string valpath = regKey.ToString() + "\\" + valname + " [" + regKey.GetValue(valname).ToString()+ "]";
	                
	                this.FileInfoDictionary.Add(valpath, 0);
	                
	                valueList.Add(valname);
	                
	            }

				regKey.Close();
			}
			catch (Exception e)
			{
				ErrLog.GarbezoLog.Instance.WriteLog(e);
			}
		}
	}
}

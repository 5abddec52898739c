using System.Collections.Generic;
using System;
using Microsoft.Win32;

namespace RegCoreLib.Cleaner
{
	/// <summary>
	/// The addresses typed into Internet Explorer's address bar, one value each under TypedURLs.
	/// </summary>
	public class IETypeURLCleanerStrategy:BaseCleanerStrategy
	{
		/// <summary>
		/// Filled by ImplementScan. Delete removes exactly these names, not values added after the
		/// scan.
		/// </summary>
		private List<string> valueList = new List<string>();
		private RegistryKey regKey;

		protected override void ImplementDelete()
		{
			try
			{
				regKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\TypedURLs", true);

				foreach (string name in valueList) {
					regKey.DeleteValue(name);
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

			regKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\TypedURLs");

			try
			{
				// If TypedURLs is absent, regKey is null; the exception is logged and valueList
				// stays empty.
				foreach (string valname in regKey.GetValueNames())
				{
					// Key name, backslash, value name, then the typed address in square brackets.
					string valpath = regKey.ToString() + "\\" + valname + " [" + regKey.GetValue(valname).ToString() + "]";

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

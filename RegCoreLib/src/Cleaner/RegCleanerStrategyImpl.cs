/*
 * Two BaseCleanerStrategy overrides. ExpSearchCleanerStrategy works on one fixed HKEY_CURRENT_USER
 * key: scanning lists its values into FileInfoDictionary, and deleting removes every value but
 * keeps the key. Both methods share the regKey field and log any exception through GarbezoLog
 * instead of throwing. DummyCleanerStrategy does nothing in either step.
 */
using System;
using Microsoft.Win32;
using RegCoreLib.Utility;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Cleaner
{
	// Find Files and Folders
	public class ExpSearchCleanerStrategy : BaseCleanerStrategy
	{
		private RegistryKey regKey;
		protected override void ImplementDelete ()
		{
			try {
				regKey = Registry.CurrentUser.OpenSubKey ("Software\\Microsoft\\Search Assistant\\ACMru\\5603", true);

				foreach (string valueName in regKey.GetValueNames()) {
					regKey.DeleteValue (valueName);
				}

				regKey.Close ();
			} catch (Exception e) {
				GarbezoLog.Instance.WriteLog (e);
			}

		}

		protected override void ImplementScan ()
		{
			regKey = Registry.CurrentUser.OpenSubKey ("Software\\Microsoft\\Search Assistant\\ACMru\\5603");
			try {
				string filePath;
				foreach (string valueName in regKey.GetValueNames())
				{
					// Each entry joins key name, value name and data, so a value a holding x
					// becomes "HKEY_CURRENT_USER\Software\Microsoft\Search Assistant\ACMru\5603\a
					// [x]".
					filePath=regKey.ToString()+"\\"+valueName+" ["+regKey.GetValue(valueName).ToString()+"]";
					FileInfoDictionary.Add(filePath, 0);
				}
				
				regKey.Close ();
			} catch (Exception e) {
				GarbezoLog.Instance.WriteLog (e);
			}
		}
	}

	public class DummyCleanerStrategy : BaseCleanerStrategy
	{
		protected override void ImplementDelete ()
		{
		}

		protected override void ImplementScan ()
		{
		}
	}
}

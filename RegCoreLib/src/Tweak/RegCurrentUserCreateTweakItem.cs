using System;
using System.Linq;
using Microsoft.Win32;

namespace RegCoreLib.Tweak
{
	/// <summary>
	/// The class is to add a particular subkey under a given key with a given value
	/// It is used when we want to modify a value for certain key by 
	/// creating a subkey in the specific key, the operation will be 
	/// finished at once
	/// </summary>
	public class RegCurrentUserCreateTweakItem:RegCurrentUserTweakItem
	{
		/// subkey to be created
		private string subKey;

		public string SubKey {
			get { return this.subKey; }
			set { this.subKey = value; }
		}

		/// <summary>
		/// perform the tweaking
		/// </summary>
		public override bool PerformTweak()
		{
			// Any failure, including a TweakKey that does not exist, makes the method return
			// false.
			bool ret=true;
			try
			{
				// obtain to the key to be tweaked
				RegistryKey key = Registry.CurrentUser.OpenSubKey(base.TweakKey, true);
				
				// create a subkey if not exisit
				// otherwise, obtain corresponding key
				RegistryKey newKey=null;
				// Contains is an exact, case-sensitive match. A subkey differing only by case
				// still works, because CreateSubKey opens an existing key.
				if (!key.GetSubKeyNames().Contains(SubKey))
                {
					newKey=key.CreateSubKey(SubKey);		
				}
				else 
				{
					newKey = Registry.CurrentUser.OpenSubKey(base.TweakKey +"\\"+ SubKey, true);
				}
				
				// set the value
				newKey.SetValue(base.TweakValueName, base.TweakValue);
				
				newKey.Close(); 
				key.Close();
			}
			catch
			{
				ret=false;
			}
			
			return ret;
	
		}


		/// <summary>
		/// reset tweak
		/// </summary>
		public override bool ResetTweak()
		{
			// Without a ResetValue, nothing is written and the method returns false.
			if (ResetValue != null)
			{
				bool ret=true;
				try
				{
					RegistryKey key = Registry.CurrentUser.OpenSubKey
                    (base.TweakKey + "\\" + SubKey, true);
					key.SetValue(base.TweakValueName, ResetValue);
					key.Close(); 
				}
				catch
				{
					ret=false;
				}
				return ret;
			}
			return false;
		}


		/// <summary>
		/// obtain the status of current tweak
		/// </summary>
		public override string GetTweakStatus() 
		{
			// TWEAK_REQUIRED is also the result when any error occurs, such as a missing key or
			// value.
			string status = TweakItem.TWEAK_REQUIRED;
			try
			{
				// get the key to be checked
				RegistryKey key = Registry.CurrentUser.OpenSubKey(base.TweakKey, true);
				if(key.GetSubKeyNames().Contains(SubKey, StringComparer.OrdinalIgnoreCase))
				{
					// Values are compared by their string forms. For example, a DWORD read back as
					// int 1 matches a TweakValue of 1 or "1".
					RegistryKey newkey = Registry.CurrentUser.
					OpenSubKey(base.TweakKey + "\\" + SubKey, true);
				
					// compare against the subkey's value in the registry

					if (Convert.ToString(newkey.GetValue(base.TweakValueName))
						== base.TweakValue.ToString())
						status = TweakItem.TWEAK_NOT_REQUIRED;
					else
						status = TweakItem.TWEAK_REQUIRED;
				
					newkey.Close(); 
				}
				else
				{
					status = TweakItem.TWEAK_REQUIRED;
				}
				
				// close the resources
				key.Close();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return status;
		}

	}
}

/*
 * Tweak that manages a subkey named TweakKey under an HKEY_LOCAL_MACHINE path. Applying creates
 * the subkey and sets its default value to TweakValue, and resetting deletes the subkey with
 * everything under it. The status check compares that default value with TweakValue.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace RegCoreLib.Tweak
{
    public class UnloadDllTweakItem : RegLocalMachineTweakItem
    {
        /// <summary>
        /// Path is the parent key relative to HKEY_LOCAL_MACHINE; the other overload also sets
        /// Description.
        /// </summary>
        public UnloadDllTweakItem(String pathToFind, String key, Object value, Object resetValue)
        {
            this.Path = pathToFind;
            TweakKey = key;
            TweakValue = value;
        }
        public UnloadDllTweakItem(String pathToFind, String key, Object value, Object resetValue ,String desc)
        {
            this.Path = pathToFind;
            TweakKey = key;
            TweakValue = value;
            Description = desc;
        }

        //TweakItem Interface Methods
        public override bool PerformTweak()
        {
            // Creation and value writing run in separate try blocks, so the second still runs
            // after the first fails; either failure makes the result false and writes the message
            // to the console.
            bool isSuccess = true;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path, true);
                // CreateSubKey opens the subkey if it already exists, so repeating the tweak does
                // not fail here.
                key.CreateSubKey(TweakKey).Close();
                key.Close();
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                isSuccess = false;
            }

            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path+ "\\" + TweakKey, true);
                // An empty name writes the subkey's default value.
                key.SetValue("", TweakValue);
                key.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                isSuccess = false;
            }
            return isSuccess;
        }

        public override bool ResetTweak()
        {
            bool isSuccess = true;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path, true);
                // Removes the subkey and all its descendants; a missing subkey throws and the
                // result is false.
                key.DeleteSubKeyTree(TweakKey);
                key.Close();
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public override string GetTweakStatus()
        {
            string status = TWEAK_REQUIRED;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path, true);
                // The subkey name match ignores case, as registry lookups do.
                if (key.GetSubKeyNames().Contains(TweakKey, StringComparer.OrdinalIgnoreCase))
                {
                    RegistryKey subKey = Registry.LocalMachine.OpenSubKey(Path + "\\" + TweakKey, true);
                    // Convert.ToString turns a missing default value into "", so an absent value
                    // never matches a non-empty TweakValue text.
                    if (Convert.ToString(subKey.GetValue("")) == TweakValue.ToString())
                    {
                        status = TWEAK_NOT_REQUIRED;
                    }
                    else
                    {
                        status = TWEAK_REQUIRED;
                    }
                    subKey.Close();
                }
                else
                {
                    status = TWEAK_REQUIRED;
                }
                key.Close();
            }
            catch (Exception e)
            {
                // Any failure, including no write access to the key, leaves the status as
                // TWEAK_REQUIRED.
                Console.WriteLine(e.Message);
            }
            return status;
        }
    }
}

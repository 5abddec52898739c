/*
 * Registry tweak under HKEY_CURRENT_USER for a single named value under TweakKey. The value is set
 * to TweakValue, restored to ResetValue, or compared with TweakValue to decide whether the tweak
 * is still needed. Each operation opens the key for writing and turns every failure into a return
 * value rather than an exception.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace RegCoreLib.Tweak
{
    public class RegCurrentUserTweakItem : TweakItem
    {
        /// <summary>
        /// Key path relative to HKEY_CURRENT_USER; it must be set before any operation.
        /// </summary>
        private String tweakKey;
        private String tweakValueName;
        private Object tweakValue;
        private Object resetValue;

        public String TweakKey
        {
            set { tweakKey = value; }
            get { return tweakKey; }
        }

        public String TweakValueName
        {
            set { tweakValueName = value; }
            get { return tweakValueName; }
        }

        public Object TweakValue
        {
            set { tweakValue = value; }
            get { return tweakValue; }
        }

        public Object ResetValue
        {
            set { resetValue = value; }
            get { return resetValue; }
        }

        public override bool PerformTweak()
        {
            bool isSuccess = true;
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(tweakKey, true);
                // TweakValue must hold a boxed int, since the cast throws for other types. A
                // missing key gives a null key; both failures end as false. An int is written as a
                // DWORD.
                key.SetValue(tweakValueName, (int)TweakValue);
                key.Close();
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public override bool ResetTweak()
        {
            bool isSuccess = true;
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(tweakKey, true);
                // The reset value is passed as an object, so SetValue picks the registry type from
                // its runtime type.
                key.SetValue(tweakValueName, this.resetValue);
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
                RegistryKey key = Registry.CurrentUser.OpenSubKey(tweakKey, true);
                if (key.GetValueNames().Contains(tweakValueName))
                {
                    // Compares text forms, so a stored DWORD 1 matches a TweakValue of 1 as "1" ==
                    // "1".
                    if (key.GetValue(tweakValueName).ToString() == TweakValue.ToString())
                    {
                        status = TWEAK_NOT_REQUIRED;
                    }
                }
                else
                {
                    status = TWEAK_REQUIRED;
                }
                key.Close();
            }

            catch
            {
                // Any failure, including a missing key or a null TweakValue, reports the tweak as
                // not required.
                status = TWEAK_NOT_REQUIRED;
            }
            return status;
        }
    }
}

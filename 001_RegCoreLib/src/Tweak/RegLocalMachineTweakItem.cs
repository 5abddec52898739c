using System;
using System.Linq;
using Microsoft.Win32;

namespace RegCoreLib.Tweak
{
    /// <summary>
    /// The HKLM twin of RegCurrentUserTweakItem: sets one named value under the key Path\TweakKey.
    /// Reset writes ResetValue back instead of deleting the value.
    /// </summary>
    public class RegLocalMachineTweakItem : TweakItem
    {
        public String Path { get; set; }
        public String TweakKey { get; set; }
        public String TweakValueName { get; set; }
        public Object TweakValue { get; set; }
        public Object ResetValue { get; set; }

        public override bool PerformTweak()
        {
            bool isSuccess = true;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path + "\\" + TweakKey, true);
                // Written as a DWORD, as the twin does.
                key.SetValue(TweakValueName, (int)TweakValue);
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
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path + "\\" + TweakKey, true);
                key.SetValue(TweakValueName, ResetValue);
                key.Close();
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// As in the twin: a missing or different value leaves it "required", and any failure,
        /// including a missing key, reports it as not required.
        /// </summary>
        public override String GetTweakStatus()
        {
            string status = TWEAK_REQUIRED;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Path + "\\" + TweakKey, true);
                if (key.GetValueNames().Contains(TweakValueName)
                    && key.GetValue(TweakValueName).ToString() == TweakValue.ToString())
                {
                    status = TWEAK_NOT_REQUIRED;
                }
                key.Close();
            }
            catch
            {
                status = TWEAK_NOT_REQUIRED;
            }
            return status;
        }
    }
}

/*
 * Checks the XP tweak set end to end: each item is located in the registry, checked as needing its
 * tweak, applied, checked again, then reset. Location maps each of the three item kinds to the
 * root, key and value it touches, so the assertions can read the registry directly instead of
 * trusting the items' own status. The second test moves every item under a parent key that does
 * not exist and checks that nothing gets written.
 */
using System;
using Microsoft.Win32;
using RegCoreLib.Tweak;
using Xunit;

namespace RegCoreLib.Tests
{
    public class TweakTests
    {
        /// <summary>
        /// Where an item writes: its root, the parent key Windows holds, the key holding the value,
        /// the value's name, the tweak value and the reset value (null: reset removes the key).
        /// </summary>
        static (RegistryKey root, string parent, string key, string name, object value, object reset) Location(TweakItem item)
        {
            // Tested before the plain current-user pattern so that create items get their SubKey
            // appended to the value key.
            if (item is RegCurrentUserCreateTweakItem c)
            {
                return (Registry.CurrentUser, c.TweakKey, c.TweakKey + "\\" + c.SubKey, c.TweakValueName, c.TweakValue, c.ResetValue);
            }
            if (item is RegCurrentUserTweakItem u)
            {
                return (Registry.CurrentUser, u.TweakKey, u.TweakKey, u.TweakValueName, u.TweakValue, u.ResetValue);
            }
            // Any other item type is cast here, so an unexpected kind throws InvalidCastException
            // instead of being skipped.
            UnloadDllTweakItem d = (UnloadDllTweakItem)item;
            // The empty name addresses the key's default value, and the null reset means reset
            // must delete the key.
            return (Registry.LocalMachine, d.Path, d.Path + "\\" + d.TweakKey, "", d.TweakValue, null);
        }

        /// <summary>
        /// Returns null both when the key is missing and when the value is missing, so a deleted
        /// key compares equal to a null reset.
        /// </summary>
        static object Read(RegistryKey root, string key, string name)
        {
            using (RegistryKey k = root.OpenSubKey(key))
            {
                return k == null ? null : k.GetValue(name);
            }
        }

        [Fact]
        public void TweaksApplyAndReset()
        {
            Assert.NotNull(TestEnv.Root);
            Tweaker tweaker = TweakManager.CreateXPTweaker();
            Assert.NotEmpty(tweaker.TweakItemList);
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var location = Location(item);
                // Creates only the parent, because items do not write under an absent parent (see
                // the next test); the value key itself is left for the tweak to create.
                location.root.CreateSubKey(location.parent).Close();
                Assert.False(string.IsNullOrEmpty(item.Description));
                // Before anything is applied, every item must report that its tweak is needed.
                Assert.Equal(TweakItem.TWEAK_REQUIRED, item.GetTweakStatus());
            }
            tweaker.PerformTweak();
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var location = Location(item);
                Assert.Equal(TweakItem.TWEAK_NOT_REQUIRED, item.GetTweakStatus());
                // Reading the registry directly confirms the status change came from a real write.
                Assert.Equal(location.value, Read(location.root, location.key, location.name));
            }
            tweaker.ResetTweak();
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var location = Location(item);
                Assert.Equal(location.reset, Read(location.root, location.key, location.name));
                // A null reset requires the key to be gone; a non-null reset requires the key to
                // remain and hold the reset value.
                Assert.Equal(location.reset == null, location.root.OpenSubKey(location.key) == null);
                Assert.Equal(TweakItem.TWEAK_REQUIRED, item.GetTweakStatus());
            }
        }

        /// <summary>
        /// With the parent key absent nothing is written; the items that create a subkey report
        /// "required", the plain value items "not required".
        /// </summary>
        [Fact]
        public void TweakFailsWithoutParentKey()
        {
            // A fresh GUID keeps earlier runs from having created this key, and the trailing
            // backslash lets it be prefixed straight onto the item's path.
            string absent = "Software\\TweakAbsent" + Guid.NewGuid().ToString("N") + "\\";
            Assert.NotNull(TestEnv.Root);
            foreach (TweakItem item in TweakManager.CreateXPTweaker().TweakItemList)
            {
                if (item is RegCurrentUserTweakItem u)
                {
                    // Create items are caught here too and get the same prefix, since their value
                    // key is built from TweakKey.
                    u.TweakKey = absent + u.TweakKey;
                }
                else
                {
                    ((UnloadDllTweakItem)item).Path = absent + ((UnloadDllTweakItem)item).Path;
                }
                Assert.False(item.PerformTweak());
                bool createsSubKey = item is RegCurrentUserCreateTweakItem || item is UnloadDllTweakItem;
                Assert.Equal(createsSubKey ? TweakItem.TWEAK_REQUIRED : TweakItem.TWEAK_NOT_REQUIRED, item.GetTweakStatus());
                // The prefixed parent must not exist afterward, so a failed tweak leaves no keys
                // behind.
                Assert.Null(Location(item).root.OpenSubKey(absent));
            }
        }
    }
}

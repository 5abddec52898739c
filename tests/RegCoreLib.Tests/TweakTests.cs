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
        static (RegistryKey root, string parent, string key, string name, object value, object reset) At(TweakItem item)
        {
            if (item is RegCurrentUserCreateTweakItem c)
            {
                return (Registry.CurrentUser, c.TweakKey, c.TweakKey + "\\" + c.SubKey, c.TweakValueName, c.TweakValue, c.ResetValue);
            }
            if (item is RegCurrentUserTweakItem u)
            {
                return (Registry.CurrentUser, u.TweakKey, u.TweakKey, u.TweakValueName, u.TweakValue, u.ResetValue);
            }
            if (item is UnloadDllTweakItem d)
            {
                return (Registry.LocalMachine, d.Path, d.Path + "\\" + d.TweakKey, "", d.TweakValue, null);
            }
            RegLocalMachineTweakItem m = (RegLocalMachineTweakItem)item;
            return (Registry.LocalMachine, m.Path + "\\" + m.TweakKey, m.Path + "\\" + m.TweakKey, m.TweakValueName, m.TweakValue, m.ResetValue);
        }

        static object Read(RegistryKey root, string key, string name)
        {
            using (RegistryKey k = root.OpenSubKey(key))
            {
                return k == null ? null : k.GetValue(name);
            }
        }

        static Tweaker Create(string os)
        {
            return os == "XP" ? TweakManager.CreateXPTweaker() : TweakManager.CreateVistaTweaker();
        }

        [Theory]
        [InlineData("XP")]
        [InlineData("Vista")]
        public void TweaksApplyAndReset(string os)
        {
            Assert.NotNull(TestEnv.Root);
            Tweaker tweaker = Create(os);
            Assert.NotEmpty(tweaker.TweakItemList);
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var at = At(item);
                at.root.CreateSubKey(at.parent).Close();
                Assert.False(string.IsNullOrEmpty(item.Description));
                Assert.Equal(TweakItem.TWEAK_REQUIRED, item.GetTweakStatus());
            }
            tweaker.PerformTweak();
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var at = At(item);
                Assert.Equal(TweakItem.TWEAK_NOT_REQUIRED, item.GetTweakStatus());
                Assert.Equal(at.value, Read(at.root, at.key, at.name));
            }
            tweaker.ResetTweak();
            foreach (TweakItem item in tweaker.TweakItemList)
            {
                var at = At(item);
                Assert.Equal(at.reset, Read(at.root, at.key, at.name));
                Assert.Equal(at.reset == null, at.root.OpenSubKey(at.key) == null);
                Assert.Equal(TweakItem.TWEAK_REQUIRED, item.GetTweakStatus());
            }
        }

        /// <summary>
        /// With the parent key absent nothing is written; the items that create a subkey report
        /// "required", the plain value items "not required".
        /// </summary>
        [Theory]
        [InlineData("XP")]
        [InlineData("Vista")]
        public void TweakFailsWithoutParentKey(string os)
        {
            string absent = "Software\\TweakAbsent" + Guid.NewGuid().ToString("N") + "\\";
            Assert.NotNull(TestEnv.Root);
            foreach (TweakItem item in Create(os).TweakItemList)
            {
                if (item is RegCurrentUserTweakItem u)
                {
                    u.TweakKey = absent + u.TweakKey;
                }
                else
                {
                    ((RegLocalMachineTweakItem)item).Path = absent + ((RegLocalMachineTweakItem)item).Path;
                }
                Assert.False(item.PerformTweak());
                bool createsSubKey = item is RegCurrentUserCreateTweakItem || item is UnloadDllTweakItem;
                Assert.Equal(createsSubKey ? TweakItem.TWEAK_REQUIRED : TweakItem.TWEAK_NOT_REQUIRED, item.GetTweakStatus());
                Assert.Null(At(item).root.OpenSubKey(absent));
            }
        }
    }
}

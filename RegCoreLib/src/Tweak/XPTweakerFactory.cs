/*
 * Builds the Windows XP tweak list by taking the general factory's items first and then appending
 * an Explorer DLL-unloading tweak and a current-user network-crawling tweak.
 */
using System;
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    /// <summary>
    /// The ordinary list and the tweaks that belong to Windows XP.
    /// </summary>
    public class XPTweakerFactory : GeneralTweakerFactory
    {
        public override List<TweakItem> CreateTweakList()
        {
            List<TweakItem> ret = base.CreateTweakList();
            // The key path is given without a hive, and the applied and reset values are passed as
            // the strings "1" and "0", unlike the ints of the next item.
            ret.Add(new UnloadDllTweakItem(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer",
                "AlwaysUnloadDLL", "1", "0", "Unload unused DLLs from memory"));
            ret.Add(new RegCurrentUserTweakItem
            {
                Description = "Do not search the network for shared folders and printers",
                TweakKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                TweakValueName = "NoNetCrawling", TweakValue = 1, ResetValue = 0
            });
            return ret;
        }
    }
}

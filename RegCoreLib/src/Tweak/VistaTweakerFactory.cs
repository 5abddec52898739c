using System;
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    /// <summary>
    /// The ordinary list and the tweaks that belong to Windows Vista and Windows 7.
    /// </summary>
    public class VistaTweakerFactory : GeneralTweakerFactory
    {
        public override List<TweakItem> CreateTweakList()
        {
            List<TweakItem> ret = base.CreateTweakList();
            ret.Add(new RegCurrentUserTweakItem
            {
                Description = "Show the Run command on the Start menu",
                TweakKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced",
                TweakValueName = "Start_ShowRun", TweakValue = 1, ResetValue = 0
            });
            return ret;
        }
    }
}

using System;
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    public class XPTweakerFactory : GeneralTweakerFactory
    {
        public override List<TweakItem> CreateTweakList() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

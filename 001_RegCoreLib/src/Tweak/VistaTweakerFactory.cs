using System;
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    public class VistaTweakerFactory : GeneralTweakerFactory
    {
        public override List<TweakItem> CreateTweakList() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

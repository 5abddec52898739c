using System;

namespace RegCoreLib.Tweak
{
    public class RegLocalMachineTweakItem : TweakItem
    {
        public String Path { get; set; }
        public String TweakKey { get; set; }
        public Object TweakValue { get; set; }
        public override bool PerformTweak() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public override String GetTweakStatus() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public override bool ResetTweak() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

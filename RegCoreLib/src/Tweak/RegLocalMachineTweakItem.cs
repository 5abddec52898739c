using System;

namespace RegCoreLib.Tweak
{
    /// <summary>
    /// Base of the HKLM tweak items: the key Path\TweakKey and the value it takes.
    /// </summary>
    public abstract class RegLocalMachineTweakItem : TweakItem
    {
        private String path;
        private String tweakKey;
        private Object tweakValue;

        public String Path {
            get { return this.path; }
            set { this.path = value; }
        }

        public String TweakKey {
            get { return this.tweakKey; }
            set { this.tweakKey = value; }
        }

        public Object TweakValue {
            get { return this.tweakValue; }
            set { this.tweakValue = value; }
        }
    }
}

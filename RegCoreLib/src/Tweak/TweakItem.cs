/*
 * Base for a tweak: subclasses supply PerformTweak and ResetTweak, both returning bool, and
 * GetTweakStatus, which returns a string. The three static readonly strings are shared constants,
 * each holding its own name as its value. Demo starts as false.
 */
using System;

namespace RegCoreLib.Tweak {
    public abstract class TweakItem {
      public static readonly string TWEAK_REQUIRED = "TWEAK_REQUIRED";
      public static readonly string TWEAK_NOT_REQUIRED = "TWEAK_NOT_REQUIRED";
      public static readonly string TWEAK_OPTIONAL = "TWEAK_OPTIONAL";

      private string description;
      private bool demo = false;

      protected TweakItem() {
      }

      public abstract bool PerformTweak();
      public abstract bool ResetTweak();
      public abstract String GetTweakStatus();


      public String Description {
            get { return this.description; }
            set { this.description = value; }
      }

      public bool Demo {
            get { return this.demo; }
            set { this.demo = value; }
      }
    }
}

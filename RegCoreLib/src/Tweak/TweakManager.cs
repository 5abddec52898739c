/*
 * Builds a new Tweaker on each call, configured with either the XP or the Vista factory.
 */
namespace RegCoreLib.Tweak
{
    public class TweakManager
    {
        public static Tweaker CreateXPTweaker()
        {
            return new Tweaker(new XPTweakerFactory());
        }
        public static Tweaker CreateVistaTweaker()
        {
            return new Tweaker(new VistaTweakerFactory());
        }
    }
}

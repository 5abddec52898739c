/*
 * Applies or undoes a fixed set of tweaks. The list is taken once from the factory at
 * construction. PerformTweak and ResetTweak walk it in order, and an exception from one item stops
 * the remaining ones.
 */
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    public class Tweaker
    {
        List<TweakItem> tweakItemList;

        public Tweaker(AbstractTweakerFactory factory)
        {
            this.tweakItemList = factory.CreateTweakList();
        }


        public void PerformTweak()
        {
            foreach (TweakItem item in tweakItemList)
            {
                item.PerformTweak();
            }
        }

        public void ResetTweak()
        {
            foreach (TweakItem item in tweakItemList)
            {
                item.ResetTweak();
            }
        }

        public List<TweakItem> TweakItemList
        {
            get { return tweakItemList; }
        }

    }
}

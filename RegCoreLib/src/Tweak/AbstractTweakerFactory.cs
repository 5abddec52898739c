/*
 * Declares the one method through which a factory supplies its list of TweakItem objects.
 */
using System.Collections.Generic;

namespace RegCoreLib.Tweak
{
    public abstract class AbstractTweakerFactory
    {
        public abstract List<TweakItem> CreateTweakList();
    }
}

/*
 * Binds one TweakItem to the UI. Setting IsTweak or TweakValue applies or resets the tweak at
 * once, while Description and TweakStatus read the item live.
 */
using RegCoreLib.Tweak;
using UtiFramework;

namespace DorsaRel.Models
{
    public class TweakModel : ModelBase
    {
        private TweakItem item;
        private bool demo;
        private bool isTweak;
        private int tweakValue;



        public TweakItem Item
        {
            get
            {
                return item;
            }
            // If the item reports TWEAK_NOT_REQUIRED, the fields are set directly, so PerformTweak
            // does not run and no notification fires. Otherwise both keep their previous values. A
            // null item throws here, and Description, TweakStatus and the tweak methods all need
            // Item set.
            set
            {
                item = value;
                if (TweakItem.TWEAK_NOT_REQUIRED == item.GetTweakStatus())
                {
                    isTweak = true;
                    tweakValue = 1;
                }
            }
        }

        public bool Demo
        {
            get
            {
                return demo;
            }

            set
            {
                demo = value;
                NotifyPropertyChanged("Demo");
            }
        }



        public bool IsTweak
        {
            get
            {
                return isTweak;
            }

            // The notification is raised before the item changes, so an exception from
            // PerformTweak or ResetTweak leaves the flag already set and announced.
            set
            {
                isTweak = value;
                NotifyPropertyChanged("IsTweak");
                if (isTweak)
                {
                    Item.PerformTweak();
                }
                else
                {
                    Item.ResetTweak();
                }
            }
        }

        public string Description
        {
            get
            {
                return Item.Description;
            }
          

        }
        /// <summary>
        /// Applies the tweak only when IsTweak is true and does nothing otherwise.
        /// </summary>
        public void PerformTweak()
        {
            if (IsTweak)
            {
                Item.PerformTweak();
            }
        }

        public int TweakValue
        {
            get
            {
                return tweakValue;
            }
            set
            {
                tweakValue = value;
                // Any positive value applies the tweak, while zero or a negative value resets it.
                // Setting 1 applies and setting 0 resets.
                if (tweakValue > 0)
                {
                    Item.PerformTweak();
                }
                else
                {
                    Item.ResetTweak();
                }
                NotifyPropertyChanged("TweakValue");
            }
        }

        /// <summary>
        /// Clears the field directly, so no notification fires and TweakValue keeps its old value.
        /// </summary>
        public void ResetTweak()
        {
            Item.ResetTweak();
            isTweak = false;
        }
        public string TweakStatus
        {
            get
            {
                return Item.GetTweakStatus();
            }
        }
    }
}

/*
 * Binds one registry hive's CompactKey. Compact passes straight through to the key and then
 * notifies, so views showing the key's figures refresh.
 */
using RegCoreLib.RegCompact;
using UtiFramework;

namespace DorsaRel.Models
{
    /// <summary>
    /// Wraps one registry hive for the compact screens.
    /// </summary>
    public class CompactModel : ModelBase
    {
        private CompactKey compactKey;

        public CompactKey CompactKey
        {
            get { return compactKey; }
            set { compactKey = value; NotifyPropertyChanged("CompactKey"); }
        }

        public int Compact()
        {
            int result = compactKey.Compact();
            // The key is the same object after compaction, so this event is what makes bindings
            // re-read its changed values.
            NotifyPropertyChanged("CompactKey");
            return result;
        }
    }
}

/*
 * Maps a KeyType to a new compaction key object on each call. An integer cast to KeyType outside
 * its two members returns null.
 */
namespace RegCoreLib.RegCompact
{
    public class KeyFactory
    {
        public enum KeyType{
            Software,
            Default
        }

        public static BaseCompactKey CreateKey(KeyType type)
        {
            switch (type)
            { 
                case KeyType.Software:
                    return new SoftwareKey();
			            
                case KeyType.Default:
                    return new DefaultKey();

                default:
                    return null;
            }
        }
    }
}

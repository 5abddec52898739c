/*
 * Names the kinds of file comparison, held in a nested enum.
 */
namespace RegCoreLib.Match
{
    public class FileMatchingType
    {
        public enum FileMatching
        {
            ByteByByte,
            MD5,
            SHA1,
            FileLength,
            ByName
        }
    }
}

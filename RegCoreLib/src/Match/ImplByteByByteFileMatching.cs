using System;
using System.IO;

namespace RegCoreLib.Match
{
    /// <summary>
    /// Compares two files byte by byte. Files of different length, or a file that cannot be read,
    /// do not match.
    /// </summary>
    public class ImplByteByByteFileMatching
    {
        public Boolean Match(String filePath1, String filePath2)
        {
            Boolean result = false;
            try
            {
                using (FileStream fs1 = new FileStream(filePath1, FileMode.Open, FileAccess.Read))
                using (FileStream fs2 = new FileStream(filePath2, FileMode.Open, FileAccess.Read))
                {
                    result = fs1.Length == fs2.Length;
                    int b;
                    while (result && (b = fs1.ReadByte()) != -1)
                    {
                        result = b == fs2.ReadByte();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }
    }
}

/*
 * Decides whether two files have identical content by hashing each with the caller-supplied
 * Algorithm and comparing the digests byte by byte. Match forwards to MatchImplementation, which
 * opens both files read-only, hashes them one after the other with the same HashAlgorithm
 * instance, and returns true only on equal digests. Algorithm must be set before Match. Any
 * failure, such as a missing file or a null Algorithm, is printed to the console and yields false.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;

namespace RegCoreLib.Match
{
    public class ImplHashAlgorithmFileMatching
    {
        HashAlgorithm algorithm;

        public System.Security.Cryptography.HashAlgorithm Algorithm
        {
            get { return algorithm; }
            set { algorithm = value; }
        }

        public Boolean Match(String filePath1,String filePath2)
        {
            return MatchImplementation(filePath1,filePath2);
        }

        protected Boolean MatchImplementation(String path1,String path2)
        {
            Boolean result = false;
            FileStream fs1=null;
            FileStream fs2 =null;
            HashAlgorithm algo=this.Algorithm;
            try
            {
                fs1 = new FileStream(path1, FileMode.Open, FileAccess.Read);
                byte[] hasharray1 = algo.ComputeHash(fs1);

                fs2 = new FileStream(path2, FileMode.Open, FileAccess.Read);
                byte[] hasharray2 = algo.ComputeHash(fs2);

                Console.WriteLine("Target hash array length:" + hasharray1.Length);
                Console.WriteLine("Candidate hash array length:" + hasharray2.Length);

                result=hasharray1.SequenceEqual(hasharray2);

            }
            catch(Exception ex){
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Each stream is closed in its own try, so a failure on the first still lets the
                // second close. This includes a null stream that never opened.
                try
                {
                    fs1.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

                try
                {
                    fs2.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return result;
        }
    }
}

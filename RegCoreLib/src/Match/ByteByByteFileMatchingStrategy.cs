using System;
using System.Collections.Generic;
using System.Linq;

namespace RegCoreLib.Match
{
    /// <summary>
    /// Finds equal files by comparing their bytes. It runs the grouping loop of
    /// HashAlgorithmFileMatchingStrategy on a dictionary that holds no hashes, and compares the
    /// files themselves where that loop compares hashes.
    /// </summary>
    public class ByteByByteFileMatchingStrategy : HashAlgorithmFileMatchingStrategy
    {
        private ImplByteByByteFileMatching matcher = new ImplByteByByteFileMatching();

        /// <summary>
        /// Returns every candidate whose bytes equal those of fileToMatch. Setting StopFileMatching
        /// returns the matches found so far.
        /// </summary>
        public override List<string> FindMatchingFiles(String fileToMatch, List<String> candidates)
        {
            List<string> fileFound = new List<string>();
            foreach (string filePath in candidates)
            {
                if (this.StopFileMatching)
                {
                    break;
                }
                if (matcher.Match(fileToMatch, filePath))
                {
                    fileFound.Add(filePath);
                }
            }
            return fileFound;
        }

        public override List<List<string>> FindMatchingFiles(List<String> candidates)
        {
            return FindMatchingFiles(candidates.Distinct().ToDictionary(file => file, file => (byte[])null));
        }

        /// <summary>
        /// The group always holds path itself, even an unreadable one, so that the loop moves on.
        /// </summary>
        protected override List<string> FindMatchingFiles(String path, Dictionary<string, byte[]> candidates)
        {
            List<string> filesFound = FindMatchingFiles(path, candidates.Keys.Where(key => key != path).ToList());
            filesFound.Insert(0, path);
            return filesFound;
        }
    }
}

/*
 * Finds files with identical content by comparing digests from a pluggable HashAlgorithm. The
 * single-target overload hashes one file and compares it with each candidate in turn. The list
 * overload hashes all candidates once into a path-to-hash map, then groups paths with equal
 * hashes. HashComputingAlgorithm must be set before any call, because the default constructor
 * leaves it null. Setting StopFileMatching makes the loops stop early and return what has been
 * found so far. Errors go to the console and never reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography;

using System.IO;
using RegCoreLib.ErrLog;

namespace RegCoreLib.Match
{    
    /**
     * Strategy usntuk mencari file yang sama (menggunakan strategi hash-equals-hash)
     * 
     */
    public class HashAlgorithmFileMatchingStrategy: BaseFileMatchingStrategy
    {//class        
        /// <summary>
        /// The same instance is reused for every file, one ComputeHash call after another.
        /// </summary>
        private HashAlgorithm hashComputingAlgorithm;

        /**
         * Getter & Setter fungsi hash
         */
        public HashAlgorithm HashComputingAlgorithm
        {
            get { return hashComputingAlgorithm; }
            set { hashComputingAlgorithm = value; }
        }

        /**
         * Constructor
         */
        public HashAlgorithmFileMatchingStrategy(HashAlgorithm hashComputingAlgorithm)
        {
            HashComputingAlgorithm = hashComputingAlgorithm;
        }

        /**
         * Default Constructor
         */
        public HashAlgorithmFileMatchingStrategy()
        {
        }

        
        /// <summary>
        /// Returns the candidates whose hash equals the hash of fileToMatch. Candidates that cannot
        /// be opened are skipped. If fileToMatch itself is in the list, it matches itself.
        /// </summary>
        public override List<string> FindMatchingFiles(String fileToMatch, List<String> candidates)
        {                                    
            List<string> fileFound = new List<string>();
            FileStream tmpfstream = null;
            FileStream fstream = null;

            try
            {
                 tmpfstream = new FileStream(fileToMatch, FileMode.Open, FileAccess.Read);
                 // ComputeHash reads the stream to its end, so the whole target file is hashed
                 // once, before the loop.
                 byte[] targethash = HashComputingAlgorithm.ComputeHash(tmpfstream);
                
                 foreach (string filePath in candidates)
                 {                     
                    // Checked before each candidate, so a stop returns the matches collected up to
                    // that point.
                    if (this.StopFileMatching) //Jika Stop dilakukan...rule untuk stop scan penting
                    {
                        break;
                    }

                    try
                    {
                        fstream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                        byte[] candidatehash = HashComputingAlgorithm.ComputeHash(fstream);

                        System.Console.WriteLine("Target hash array length:" + targethash.Length);
                        System.Console.WriteLine("Candidate hash array length:" + candidatehash.Length);

                        if (Enumerable.SequenceEqual(targethash, candidatehash))
                        {
                            fileFound.Add(filePath);                            
                        }

                        // These loops only print each hash byte as a character, next to the file
                        // path. They do not affect the result.
                        for (int i = 0; i < targethash.Length; i++)
                        {
                            System.Console.Write((Char)targethash[i]);
                        }
                        System.Console.Write(" " + fileToMatch);
                        System.Console.WriteLine();
                        for (int i = 0; i < candidatehash.Length; i++)
                        {
                            System.Console.Write((Char)candidatehash[i]);
                        }
                        System.Console.Write(" " + filePath);
                        System.Console.WriteLine();
                        System.Console.WriteLine();
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }
                    finally
                    {
                        // If opening fails, fstream is either null on the first candidate, which
                        // throws NullReferenceException and is caught below, or still the previous
                        // stream, which is already closed.
                        try
                        {
                            fstream.Close();
                        }
                        catch (Exception ex)
                        {
                            System.Console.WriteLine(ex.Message);
                        }
                    }
                    
                 }

            }
            catch(Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            finally
            {
                try
                {
                    // If the target file could not be opened, tmpfstream is null. The exception is
                    // printed, and an empty list is returned.
                    tmpfstream.Close();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }                
                
            return fileFound;
        } //FindMatchingFiles(String fileToMatch, List) 
   

        public override List<List<string>> FindMatchingFiles(List<String> candidates)
        {
            // Hashes every candidate once, then groups the paths by equal hash.
            return (FindMatchingFiles(ComputeHashForFiles(candidates)));
        }

        /**
         * Find matching Files untuk HashTable yang sudah diinisialisasikan sebelumnyan
         */
        protected List<List<string>> FindMatchingFiles(Dictionary<string, byte[]> dict)
        {            
            List<List<string>> matchedFilesList = new List<List<string>>();
            List<string> filesFound;

            // Each pass removes at least one key. The chosen path always matches its own hash, so
            // filesFound is never empty here and the loop ends.
            while (dict.Count != 0)
            {
                if (this.StopFileMatching) //Jika Stop dilakukan...rule untuk stop scan penting
                {
                    break;
                }

                filesFound = new List<string>();

                //fetch a file for matching                

                foreach(string key in dict.Keys)
                {
                    string path = key;
                    filesFound = FindMatchingFiles(path, dict);

                    break;
                }

                // Example: the hashes a:X, b:Y, c:X give the groups [a, c] and then [b]. Files
                // with unique content still form one-element groups.
                if (filesFound.Count > 0)
                {
                    matchedFilesList.Add(filesFound);
                }
                foreach (string path in filesFound)
                {
                    dict.Remove(path);
                }

            }//while                       

            // Non-empty only when StopFileMatching ended the while loop early. Each remaining key
            // adds its own group, so with a:X and c:X left, [a, c] is added twice.
            foreach (string key in dict.Keys)
            {
                matchedFilesList.Add(FindMatchingFiles(key, dict));
            }
            
            return matchedFilesList;
        }

        /**
         * Find matching Files untuk HashTable yang sudah diinisialisasikan sebelumnyan
         */
        protected virtual List<string> FindMatchingFiles(String path, Dictionary<string, byte[]> candidates)
        {//func
            List<string> filesFound = new List<string>();

            // path must be a key in candidates, or the indexer throws KeyNotFoundException.
            byte[] hashT = candidates[path];

            //find file that match with the picked fileToMatch
            foreach (string key in candidates.Keys)
            {
                byte[] tmpHash = candidates[key];
                
                // Compares the digests byte by byte, so equal length and equal bytes are both
                // required.
                if (Enumerable.SequenceEqual(hashT, tmpHash))
                {//if
                    filesFound.Add(key);
                    
                }//if

            }//foreach

            return filesFound;
        }//func
        

        /**
         * Method yang menginisialisasi HashTable candidate untuk di-scan                  
         */
        protected Dictionary<String, byte[]> ComputeHashForFiles(List<string> candidates)
        {//func
            Dictionary<String, byte[]> tCandidate = new Dictionary<string, byte[]>();            

            foreach (string file in candidates)
            {//foreach
                FileStream fstream = null;

                try
                {
                    fstream = new FileStream(file, FileMode.Open, FileAccess.Read);
                    byte[] hash = HashComputingAlgorithm.ComputeHash(fstream);
                    // Files that fail to open or hash are left out of the map. A path listed twice
                    // makes Add throw, and only its first entry is kept.
                    tCandidate.Add(file, hash);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                }
                finally
                {
                    try
                    {
                        // fstream is null when the FileStream constructor threw. The resulting
                        // NullReferenceException is caught and printed.
                        fstream.Close();
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }
                }
           }//foreach

            return tCandidate;            
        }//func
        

    }//class    
}

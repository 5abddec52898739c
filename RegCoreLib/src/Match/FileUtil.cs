/*
 * Lists every file under a directory, walking it depth first by recursion, and lets another caller
 * end the walk by setting StopSearching. The public method creates the list, and the protected
 * overload appends to that same list for each subfolder. FolderPath is overwritten with each
 * directory as it is entered, so it shows where the walk has reached. Nothing here resets
 * StopSearching, so after a stop every later call returns an empty list until a caller sets it
 * back to false.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RegCoreLib.Match
    {
    public class FileUtil
        {
        //Folder path from where the search operation will start
        string folderPath;

        /// <summary>
        /// Checked before each file and each subfolder, so a stop takes effect at the next item
        /// rather than at once.
        /// </summary>
        private bool stopSearching;

        public string FolderPath
            {
            get
                {
                return folderPath;
                }
            set
                {
                folderPath = value;
                }
            }

        public bool StopSearching
            {
            get
                {
                return stopSearching;
                }
            set
                {
                stopSearching = value;
                }
            }

        public FileUtil()
            {
            }

        public FileUtil(string folderPath)
            {
            FolderPath = folderPath;
            }

        /// <summary>
        /// Errors from listing the start directory itself are not caught and reach the caller.
        /// Errors in a subfolder are caught per subfolder and printed, so an unreadable subfolder
        /// is skipped while its siblings are still walked. Example: a start folder holds a and b
        /// and a denies access; a's listing throws, the error is printed, and b is still listed.
        /// </summary>
        public List<String> RetrieveAllFilesFromDirectory(String directory)
            {
            FolderPath = directory;
            List<String> fileList = new List<String>();
            String[] retrievedFileList = Directory.GetFiles(directory);
            foreach (String file in retrievedFileList)
                {
                if (stopSearching) break;
                try
                    {
                    Console.WriteLine(file);
                    fileList.Add(file);
                    }
                catch (Exception ex)
                    {
                    Console.WriteLine(ex.Message);
                    }
                }

            // Get all directories inside the 'directory' folder and
            // recursively call 'RetrieveAllFilesFromDirectory' function
            retrievedFileList = Directory.GetDirectories(directory);
            foreach (String subDir in retrievedFileList)
                {
                if (stopSearching) break;
                try
                    {
                    Console.WriteLine(subDir);
                    RetrieveAllFilesFromDirectory(subDir, fileList);
                    }
                catch (Exception ex)
                    {
                    Console.WriteLine(ex.Message);
                    }
                }
            // A stop anywhere in the walk empties the list, so the caller gets either every file
            // found or nothing.
            if (stopSearching) fileList.Clear();
            return fileList;
            }

        /// <summary>
        /// The caller's list is shared across the whole recursion and never cleared here; only the
        /// public entry point clears it on a stop.
        /// </summary>
        protected void RetrieveAllFilesFromDirectory(String directory,
            List<String> fileList)
            {
            FolderPath = directory;
            String[] retrievedFileList = Directory.GetFiles(directory);
            foreach (String file in retrievedFileList)
                {
                if (stopSearching) break;
                try
                    {
                    Console.WriteLine(file);
                    fileList.Add(file);
                    }
                catch (Exception ex)
                    {
                    Console.WriteLine(ex.Message);
                    }
                }

            // Get all directories inside the 'directory' folder and
            // recursively call 'RetrieveAllFilesFromDirectory' function
            retrievedFileList = Directory.GetDirectories(directory);
            foreach (String subDir in retrievedFileList)
                {
                // Returning here has the same effect as a break, since nothing follows the loop.
                if (stopSearching) return;
                try
                    {
                    Console.WriteLine(subDir);
                    RetrieveAllFilesFromDirectory(subDir, fileList);
                    }
                catch (Exception ex)
                    {
                    Console.WriteLine(ex.Message);
                    }
                }
            }
        }
    }

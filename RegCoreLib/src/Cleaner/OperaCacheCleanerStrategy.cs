#region Using directives

using System;
using System.IO;
using RegCoreLib.Utility;

#endregion

namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Software cache cleaner for Opera.
    /// </summary>
    public class OperaCacheCleanerStrategy : BaseCleanerStrategy
    {
        // Folder1: Cache
        // Folder2: opcache
        private DirectoryInfo directory1, directory2;

        /// <summary>
        /// Delete all files under Opera Cache folder.
        /// </summary>
        protected override void ImplementDelete()
        {
            Console.WriteLine(ToString() + " perform delete!");
            try
            {
                // ClearFolder handles its own exceptions, so directory2 is cleared even if
                // clearing directory1 fails.
                ClearFolder(directory1);
                ClearFolder(directory2);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message.ToString());
            }
        }

        /// <summary>
        /// Scan all files under Opera Cache folder.
        /// Opera user information is stored in
        /// %USERPROFILE%\Local Settings\Application Data\Opera\Opera\Cache
        /// and
        /// %USERPROFILE%\Local Settings\Application Data\Opera\Opera\opcache
        /// Recursion add file details in FileInfoDictionary.
        /// </summary>
        protected override void ImplementScan()
        {
            try
            {
                string operaPath = Path.Combine(
                        Environment.GetEnvironmentVariable("USERPROFILE"),
                        "Local Settings\\Application Data\\Opera\\Opera\\Cache");
                directory1 = new DirectoryInfo(operaPath);
                // A missing folder adds nothing, and opcache is still scanned.
                CollectFiles(directory1);

                operaPath = Path.Combine(
                        Environment.GetEnvironmentVariable("USERPROFILE"),
                        "Local Settings\\Application Data\\Opera\\Opera\\opcache");
                directory2 = new DirectoryInfo(operaPath);
                CollectFiles(directory2);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message.ToString());
            }
        }

        // Recursion retrive information.
        private void CollectFiles(DirectoryInfo directoryInfo)
        {
            if (!directoryInfo.Exists)
                return;
            // Dictionary.Add throws on a duplicate path. Each path is visited once per scan, but a
            // second scan into the same dictionary would collide.
            foreach (FileInfo fi in directoryInfo.GetFiles())
            {
                // fi.FullName and fi.Length are what we need to do the following processing
                FileInfoDictionary.Add(fi.FullName, fi.Length);
            }

            foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories())
            {
                CollectFiles(subDirectory);
            }
        }

        // Delete the contents of one directory.
        private static void ClearFolder(DirectoryInfo diPath)
        {
            try
            {
                foreach (FileInfo fi in diPath.GetFiles())
                {
                    fi.Delete();
                }

                foreach (DirectoryInfo di in diPath.GetDirectories())
                {
                    // Deletes the subfolder and everything under it. The first failure stops the
                    // remaining deletions in this folder.
                    Directory.Delete(di.FullName, true);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message.ToString());
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;



using System.Windows.Forms;
using System.Security.AccessControl;

using System.Security.Principal;

using Microsoft.Win32;
using RegCoreLib.Utility;
using RegCoreLib.ErrLog;


namespace RegCoreLib.Cleaner
{
    /// <summary>
    /// Reads and deletes the Internet Explorer cache and cookie index.dat files. The scan reports
    /// only a count per file, not the individual entries.
    /// </summary>
    public class IEIndexDatCleanerStrategy : BaseCleanerStrategy
    {//class
        #region Constants
		/// <summary>
		/// Static initializers run in the order written. CacheIndexDat needs CacheDir and the copy
		/// paths need TempDir, so moving a field above the one it uses makes Path.Combine throw.
		/// </summary>
		private static string TempDir = Environment.GetEnvironmentVariable("TEMP");

        // Internet Explorer Cache directory
        private static string CacheDir = Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache) + @"\Content.IE5";

        // Internet Explorer Index.dat file containing the cache
        private static string CacheIndexDat = Path.Combine(CacheDir, "index.dat");

        // Temporary copy of the cache index.dat, destination path
        private static string CacheIndexDatCopy = Path.Combine(TempDir, "cacheindex.dat");

        // Internet Explorer Cookies directory
        private static string CookiesDir = Environment.GetFolderPath(System.Environment.SpecialFolder.Cookies);

        // Internet Explorer Cookies index.dat file
        private static string CookieIndexDat = Environment.GetFolderPath(System.Environment.SpecialFolder.Cookies) + @"\index.dat";
                              
        // Temporary copy of the cookie index.dat, destination path
        private static string CookieIndexDatCopy = Path.Combine(TempDir, "cookieindex.dat");
        #endregion

        protected override void ImplementDelete()
        {//func
            deleteIndexDat(CacheIndexDat);
            deleteIndexDat(CookieIndexDat);                      
        }//func

        /// <summary>
        /// A missing file shows a modal message box. If deleting fails, for instance because the
        /// browser holds the file, it is scheduled for deletion at the next restart.
        /// </summary>
        private static void deleteIndexDat(string fileName)
        {//func
			if(!File.Exists(fileName))
			{
				MessageBox.Show("The file " + fileName + " does not exist!", "File error",  MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
                try
                {
                    File.Delete(fileName);
                }
                catch {
                    MarkFileToDeleteOnReboot(fileName);
                }
			}
        }//func
        
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);
        
        const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;
        
        /// <summary>
        /// A null new name together with the delay flag asks Windows to delete the file at restart.
        /// The return value is not checked.
        /// </summary>
        private static void MarkFileToDeleteOnReboot(string fileName)
        {
            MoveFileEx(fileName, null, MOVEFILE_DELAY_UNTIL_REBOOT);
        }

        /// <summary>
        /// The cache file is read in place through a shared open, while the cookie file is copied
        /// first. File.Copy overwrites an older copy, and its errors are not caught here.
        /// </summary>
        protected override void ImplementScan()
        {//func
            readCacheIndexDat(CacheIndexDat,    "Internet Explorer", "index.dat(cache)",     1);

            // must copy the cookies index.dat because the browser always keeps a lock on the file
            File.Copy(CookieIndexDat, CookieIndexDatCopy, true);
            readCookiesIndexDat(CookieIndexDatCopy, "Internet Explorer", "index.dat(cookies)",     2);            
            
        }//func

        // Sorted list of unique URLs
        private static SortedList<string, string> links           = new SortedList<string, string>();
        private static SortedList<string, string> shortlinks       = new SortedList<string, string>();
        private static SortedList<string, string> imagelinks       = new SortedList<string, string>();
        private static SortedList<string, string> otherlinks       = new SortedList<string, string>();

        // Fills the links list with http://url type strings
        private void readCacheIndexDat(string fileName, string parent, string child, int index)
        {//func
            int nCount = 0;

            try
            {
                // links and the other lists are static, shared by all instances and cleared on
                // each read, so they hold only the last file read.
                links.Clear();
                
                // Read the file until the end into a byte array                
                Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
                fileStream.Close();
                string trim = " " + (char)0;   // Trim space + null terminator

                //  Iterate through the bytes and try to find lower-cased 'http' strings
                for (int i = 0; i < bytes.Length-4 ; i++)
                {
                    // The loop bound keeps bytes[i + 3] inside the array.
                    if (bytes[i] == 'h' && bytes[i+1] == 't' 
                        && bytes[i+2] == 't' && bytes[i+3] == 'p')
                    {
                        string url = "";
                        // Copy bytes until '%', '?' or a non-ASCII byte is encountered
                        for (int j = i; j < bytes.Length; j++)
                        {
                            byte b = bytes[j];
                            
                            // NUL counts as ASCII, so a URL runs on through padding until '%', '?'
                            // or a byte above 127. A URL still open at the end of the file is
                            // never added.
                            if (b != '%' && b != '?' && b <= 127)
                            {
                                url += (char)b;
                            }
                            // Finished with url
                            else
                            {
                                // Set i to j (resume search after this url)
                                i = j;

                                // If this is a proper length url (>4 bytes), add to list
                                if (url.Length > 4)
                                {
                                    string tmp = url.ToLower().Trim(trim.ToCharArray());
                                    if (!links.ContainsKey(tmp))
                                    {
                                        links.Add(tmp, tmp);
                                    }
                                }
                                break;  // for (int j = i; j < bytes.Length; j++)
                            }
                        }   // for (int j = i; j < bytes.Length; j++)
                    }
                }    // for (int i = 0; i < bytes.Length-4 ; i++)

                string s = "";
                shortlinks.Clear();
                imagelinks.Clear();
                otherlinks.Clear();
                bool addedAsImage=false;
                foreach (string link in links.Keys)
                {
                    addedAsImage = false;
                    string url = link.ToLower().Trim(trim.ToCharArray());
                    s = url;
                    int nIndex = s.IndexOf("\0");
                    if (nIndex > 0)
                        s = s.Substring(0, nIndex);

                    addedAsImage = false;
                    // Images are sorted out by extension into their own list and are not counted.
                    if (s.EndsWith(".bmp") || s.EndsWith(".ico") || s.EndsWith(".jpg") || s.EndsWith(".gif") || s.EndsWith(".png") )                    
                    {
                        if (!imagelinks.ContainsKey(s))
                        {
                            imagelinks.Add(s, s);
                            addedAsImage=true;
                        }
                    }
                    if (!addedAsImage)
                    {
                        int pos = s.IndexOf(":");
                        if (pos > 0)
                        {
                            int nSlashPos = s.IndexOf("/", Math.Min(pos + 3, s.Length));
                            if (nSlashPos >= 0)
                            {
                                string s2 = s.Substring(0, nSlashPos);
                                if (!shortlinks.ContainsKey(s2))
                                {
                                    shortlinks.Add(s2, s2);
                                    nCount++;
                                }
                            }
                        }
                        else
                        {
                            // Strings without a ':' past the first character end up here,
                            // uncounted.
                            if (!otherlinks.ContainsKey(s))
                            {
                                otherlinks.Add(s, s);
                            }
                        }
                    }
                }
                // The entry name carries the host count, with size 0.
                FileInfoDictionary.Add("Cache Index Dat " +nCount.ToString() + " files", 0);
            }
            catch(Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }   // void readCacheIndexDat(string fileName, 
                

        // Fills the links list with Cookie: type strings
        private void readCookiesIndexDat(string fileName, string parent, string child, int index)
        {//func
            int nCount = 0;

            try
            {
                // Only the copy is opened, so read sharing is enough.
                links.Clear();
                // Read the file until the end into a byte array
                Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, bytes.Length);
                fileStream.Close();
                string trim = " " + (char)0;   // Trim space + null terminator

                // Iterate through the bytes and try to find 'Cookie:' strings
				for (int i = 0; i < bytes.Length-7 ; i++)
				{//for
					// The "Cookie:" match is case-sensitive, and the loop bound keeps bytes[i + 6]
					// inside the array. Only entries longer than the bare 7-byte prefix are kept,
					// stored lowercased.
					if (bytes[i] == 'C' && bytes[i+1] == 'o' 
						&& bytes[i+2] == 'o' && bytes[i+3] == 'k'
                        && bytes[i + 4] == 'i' && bytes[i + 5] == 'e' && bytes[i + 6] == ':')
					{//if
						string url = "";
						// Copy bytes until '%', '?' or a non-ASCII byte is encountered
						for (int j = i; j < bytes.Length; j++)
						{//for
							byte b = bytes[j];
                            
                                if (b != '%' && b != '?' && b <= 127)
                                {
                                    url += (char)b;
                                }
                                else
                                {
                                    // Finished with url
								    // Set i to j (resume search after this url)
								    i = j;

								    // If this is a proper length entry (>7 bytes), add to list
								    if (url.Length > 7)
								    {
									    string tmp = url.ToLower().Trim(trim.ToCharArray());
									    if (!links.ContainsKey(tmp))
									    {
										    links.Add(tmp, tmp);
                                        nCount++;
									    }
								    }
								    break;  // for (int j = i; j < bytes.Length; j++)
                                }
						}   // for (int j = i; j < bytes.Length; j++)
					}//if
				}//for
                // nCount is the number of distinct cookie entries, reported with size 0.
                FileInfoDictionary.Add("Cookies Index Dat " + nCount.ToString() + " files", 0);
			}
            catch(Exception e)
            {
                GarbezoLog.Instance.WriteLog (e);
            }
        }   // void readCookiesIndexDat(string fileName, 
    }//class
}

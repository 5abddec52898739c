/*
 * Builds two lists: installed programs read from the Uninstall registry key under
 * HKEY_LOCAL_MACHINE, and Start Menu shortcuts read from .lnk files. populate calls retrieveReg,
 * which filters each subkey and hands the accepted ones to addapplication, which appends an
 * AppUninstall to appList. retrieveSH clears shortcutList, then fills it through getFiles and
 * getrecursiveFiles, which read each shortcut through the Windows Script Host COM object. Failures
 * are written to the console and swallowed, so callers get whatever was collected before the
 * error.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.IO;
using RegCoreLib.Utility;

using System.Security.Principal;
using Microsoft.Win32;
using System.Security;
using IWshRuntimeLibrary;


namespace RegCoreLib.Uninstall
{
    public class UninstallManager
    {
        /// <summary>
        /// Relative path, joined to each profile root with Path.Combine.
        /// </summary>
        private string _programs_folder = @"Start Menu\Programs";

        /// <summary>
        /// Read once when the manager is constructed; a missing variable leaves null here, which
        /// makes Path.Combine throw inside retrieveSH's per-root catch.
        /// </summary>
        private string[] _programs_path = {
                                            Environment.GetEnvironmentVariable("ALLUSERSPROFILE"),
                                            Environment.GetEnvironmentVariable("USERPROFILE")
                                        };

        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; setting RegKey before populate points the scan at
        /// another key.
        /// </summary>
        private String regKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        public string RegKey
        {
            get { return regKey; }
            set { regKey = value; }
        }
        private List<AppUninstall> appList = new List<AppUninstall>();

        public List<AppUninstall> AppList
        {
            get { return appList; }
            set { appList = value; }
        }

        private List<Appshortcut> shortcutList = new List<Appshortcut>();

        public List<Appshortcut> ShortcutList
        {
            get { return shortcutList; }
            set { shortcutList = value; }
        }


        /// <summary>
        /// Returns the same list instance that AppList exposes. Nothing clears it first, so calling
        /// populate twice appends every program twice. A missing key is only logged, and an empty
        /// or partial list comes back.
        /// </summary>
        public List<AppUninstall> populate()
        {
            try
            {
                retrieveReg();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }

            return appList;

        }

        /// <summary>
        /// Opens the key read-only. A subkey becomes an entry only if both DisplayName and
        /// UninstallString are present and non-empty and its name does not start with KB.
        /// </summary>
        private void retrieveReg()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
            if (key == null)
                throw new KeyNotFoundException("Registry Key Not Found.");

            string subkeyName;  //this will be the key use for client loading up the app

            foreach (String keyName in key.GetSubKeyNames())
            {
                subkeyName = keyName;

                // Subkeys that cannot be opened give null and are skipped rather than stopping the
                // scan.
                RegistryKey subKey = key.OpenSubKey(subkeyName);
                if (subKey == null)
                    continue;

                if (IOUtility.isExistInList(subKey.GetValueNames(), "DisplayName")
                    && IOUtility.isExistInList(subKey.GetValueNames(), "UninstallString"))
                {

                    var temp = subKey.GetValue("DisplayName").ToString();

                    if (temp == "")
                        continue;
                    var temp2 = subKey.GetValue("UninstallString").ToString();
                    if (temp2 == "")
                        continue;


                    // Subkey names starting with KB are treated as updates and skipped. Registry
                    // names ignore case, and Mono's registry gives them back lower-cased.
                    if (subkeyName.StartsWith("KB", StringComparison.OrdinalIgnoreCase))
                        continue;

                    // The per-entry catch logs the display name, so one bad subkey doesn't end the
                    // loop over the rest.
                    try
                    {
                        //if all this pass, then application is allow to be added
                        addapplication(subKey);
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                        Console.WriteLine(temp);
                    }

                }



            }
        }


        /// <summary>
        /// Expects a key that has DisplayName. GetValue returns null for a missing value, so
        /// ToString would throw, which the caller's catch logs. Optional values are copied only
        /// when isValueExist accepts them.
        /// </summary>
        public void addapplication(RegistryKey key)
        {
            AppUninstall appobj = new AppUninstall();
            appobj.RegKey = key.ToString();
            appobj.Name = key.GetValue("DisplayName").ToString();


            if (isValueExist(key, "DisplayIcon"))
            {
                appobj.Iconpath = key.GetValue("DisplayIcon").ToString();
            }

            if (isValueExist(key, "InstallLocation"))
            {
                appobj.InstallPath = key.GetValue("InstallLocation").ToString();
            }

            if (isValueExist(key, "UninstallString"))
            {
                appobj.UninstallPath = key.GetValue("UninstallString").ToString();
            }
            if (isValueExist(key, "WindowsInstaller"))
            {
                appobj.Apptype = key.GetValue("WindowsInstaller").ToString();
            }



            appList.Add(appobj);
        }

        /// <summary>
        /// Matches value names without regard to case and returns at the first match. Present but
        /// empty counts as absent: DisplayIcon set to "" gives false, so Iconpath stays null.
        /// </summary>
        private bool isValueExist(RegistryKey subKey, String valueName)
        {

            foreach (String temp in subKey.GetValueNames())
            {
                if (temp.ToLower() == valueName.ToLower())
                {
                    if (subKey.GetValue(valueName).ToString() == "")
                        return false;
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// Clears shortcutList on each call, so unlike populate, repeated calls don't duplicate. It
        /// reads the all-users Programs folder's own .lnk files with getFiles, then the subfolders
        /// under each profile root with getrecursiveFiles. Each root has its own try, so one
        /// failing doesn't skip the other.
        /// </summary>
        public List<Appshortcut> retrieveSH()
        {
            shortcutList.Clear();

            try
            {
                string ALL_USER_PROFILE = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");

                var searchFolder = Path.Combine(ALL_USER_PROFILE, _programs_folder);
                getFiles(searchFolder);

            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
            }


            foreach (var path in _programs_path)
            {
                try
                {
                    getrecursiveFiles(Path.Combine(path, _programs_folder));
                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                }

            }


            return shortcutList;
        }


        /// <summary>
        /// Non-recursive: only *.lnk files directly in foldername. Each shortcut is listed under
        /// its file name without extension. A file that fails to load is logged and skipped.
        /// </summary>
        private void getFiles(string foldername)
        {

            // CreateShortcut on an existing .lnk path loads that file, so TargetPath and the other
            // fields reflect its contents.
            WshShell shell = new WshShellClass();

            string[] files = Directory.GetFiles(foldername, "*.lnk");

            foreach (var fname in files)
            {
                try
                {
                    IWshShortcut shorcut = (IWshShortcut)shell.CreateShortcut(fname);
                    shortcutList.Add(new Appshortcut()
                    {
                        Name = System.IO.Path.GetFileNameWithoutExtension(fname),
                        Target = shorcut.TargetPath,
                        Workingfolder = shorcut.WorkingDirectory,
                        Description = shorcut.Description,
                        Shortcut = fname
                    });


                }
                catch (Exception err)
                {
                    Console.WriteLine(err.Message);
                }



            }

        }


        /// <summary>
        /// Walks depth-first and reads only the files inside subfolders, never foldername's own
        /// files. Errors from GetDirectories or GetFiles aren't caught here, so they end the walk
        /// for that root in retrieveSH's catch. Shortcuts already added stay in the list.
        /// </summary>
        private void getrecursiveFiles(string foldername)
        {
            WshShell shell = new WshShellClass();
            var folders = Directory.GetDirectories(foldername);

            foreach (var folder in folders)
            {
                var files = Directory.GetFiles(folder, "*.lnk");

                foreach (var filename in files)
                {
                    try
                    {

                        IWshShortcut shorcut = (IWshShortcut)shell.CreateShortcut(filename);
                        shortcutList.Add(new Appshortcut()
                        {
                            Name = System.IO.Path.GetFileNameWithoutExtension(filename),
                            Target = shorcut.TargetPath,
                            Workingfolder = shorcut.WorkingDirectory,
                            Description = shorcut.Description,
                            Shortcut = filename
                        });

                    }
                    catch (Exception err)
                    {
                        Console.WriteLine(err.Message);
                    }
                }

                getrecursiveFiles(folder);
            }
        }


        private string checkinSH(string name)
        {
            string target = "";

            foreach (var item in shortcutList)
            {
                if (compare(item.Target.ToLower(), "setup"))
                    continue;

                if ((compare(item.Target.ToLower(), ".exe") || compare(item.Target.ToLower(), ".ico")) == false)
                    continue;


                if (compare(name, item.Name))
                {
                    target = item.Target;
                    break;
                }

                if (compare(name, item.Target))
                {
                    target = item.Target;
                    break;
                }

            }

            return target;
        }

        /// <summary>
        /// Returns true when the shorter string occurs inside the longer; null or empty input gives
        /// false. The search is case-sensitive, so compare("Notepad", "notepad.exe") is false while
        /// compare("setup", "c:\\app\\setup.exe") is true. With equal lengths it only matches when
        /// the strings match as a whole.
        /// </summary>
        public bool compare(string s1, string s2)
        {
            String longer = "";
            String shorter = "";
            if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
                return false;

            if (s1.Length > s2.Length)
            {
                longer = s1;
                shorter = s2;

            }
            else
            {
                longer = s2;
                shorter = s1;

            }

            int result = longer.IndexOf(shorter);

            if (result < 0)
                return false;
            else
                return true;
        }

    }
}

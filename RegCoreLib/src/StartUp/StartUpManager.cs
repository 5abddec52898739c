/*
 * Lists startup entries on both sides of an enable/disable scheme. Enabled entries live in the
 * current-user and machine Run keys and in the user and all-users Startup folders. Disabled ones
 * live under HKEY_LOCAL_MACHINE\SOFTWARE\GarbeZo\Startup and in garbezo\startup folders under the
 * user's ApplicationData. The constructor runs createKeys, which prepares that store and fills the
 * two folder fields that both list methods read. Each StartUpApp records where an entry is now
 * (KeySource) and where it would go (KeyDistination). Keyflag is true for registry values and
 * false for shortcut files.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using IWshRuntimeLibrary;

namespace RegCoreLib.StartUp
{
    /// <summary>
    /// Class to deal with startups
    /// </summary>
    public class StartUpManager
    {

        /// <summary>
        /// Used only by createKeys to create the two disabled-store registry keys.
        /// </summary>
        RegistryHelper regHelper = new RegistryHelper();
        /// <summary>
        /// Both folder paths stay empty until createKeys sets them. GetEnabledList copies them as
        /// destinations and GetDisabledList enumerates them, so both rely on createKeys having run
        /// past its registry calls.
        /// </summary>
        string alluserfolder = "";
        string currentuserfolder = "";

        /// <summary>
        /// A failure anywhere in createKeys is printed and the object is still built, possibly with
        /// empty folder fields.
        /// </summary>
        public StartUpManager()
        {
            try
            {
                createKeys();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Gathers four sources in order: current-user Run, machine Run, the user Startup folder
        /// and the all-users Startup folder. Registry entries pair the Run key as source with the
        /// matching GarbeZo key as destination. Shortcuts pair the Startup folder with the matching
        /// disabled folder. Each source has its own error handling, so if one fails the others are
        /// still listed.
        /// </summary>
        public List<StartUpApp> GetEnabledList()
        {
            List<StartUpApp> li = new List<StartUpApp>();
            try
            {
                // Opened writable. A missing key (null) or denied access throws inside this try,
                // so only this source is skipped.
                RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                foreach (string vn in reg.GetValueNames())
                {
                    // Non-string values become null through as and, like empty strings, are not
                    // listed.
                    string va = reg.GetValue(vn) as string;
                    if (!String.IsNullOrEmpty(va))
                    {
                        StartUpApp s = new StartUpApp();
                        s.ValueName = vn;
                        // The registry is case-insensitive, so this lowercase path names the same
                        // key that createKeys creates as "GarbeZo\Startup\currentuser".
                        s.KeyDistination = @"HKEY_LOCAL_MACHINE\SOFTWARE\garbezo\startup\currentuser";
                        s.KeySource = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                        s.Value = va;
                        s.Keyflag = true;
                        li.Add(s);
                    }
                }
                reg.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            try
            {
                // Same handling as the current-user key, with the allusers store as destination.
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                foreach (string vn in reg.GetValueNames())
                {
                    string va = reg.GetValue(vn) as string;
                    if (!String.IsNullOrEmpty(va))
                    {
                        StartUpApp s = new StartUpApp();
                        s.ValueName = vn;
                        s.KeyDistination = @"HKEY_LOCAL_MACHINE\SOFTWARE\garbezo\startup\allusers";
                        s.KeySource = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                        s.Value = va;
                        s.Keyflag = true;
                        li.Add(s);
                    }
                }
                reg.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // Example: a USERPROFILE of C:\P gives C:\P\Start Menu\Programs\Startup. A profile
            // without that folder lists no user shortcuts.
            string userprofile = System.Environment.GetEnvironmentVariable("USERPROFILE");
            string path = Path.Combine(userprofile, "Start Menu\\Programs\\Startup");

            // One shell object serves every shortcut in both Startup folders.
            WshShell shell = new WshShellClass();
            
            // A Startup folder that this layout does not have is skipped, like a missing key above.
            foreach (string s in Directory.Exists(path) ? Directory.GetFiles(path, "*.lnk") : new string[0])
            {
                try
                {
                    //From Shell Link coclass we have to cast to IWshShortcut
                    IWshRuntimeLibrary.IWshShortcut link = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(s);
                    // Reached only when CreateShortcut and the cast succeed; otherwise the catch
                    // prints and this file is left out.
                    StartUpApp s1 = new StartUpApp();
                    s1.ValueName = Path.GetFileNameWithoutExtension(s);
                    s1.KeyDistination = currentuserfolder;
                    s1.KeySource = path;
                    // Value is the .lnk file's own full path, not the shortcut's target, and
                    // Keyflag false marks it as a file entry.
                    s1.Value = s;
                    s1.Keyflag = false;
                    li.Add(s1);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            // Same scan for the all-users profile, pairing its Startup folder with alluserfolder.
            string allprofile = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            string path2 = Path.Combine(allprofile, "Start Menu\\Programs\\Startup");

            foreach (string s in Directory.Exists(path2) ? Directory.GetFiles(path2, "*.lnk") : new string[0])
            {
                try
                {
                    //From Shell Link coclass we have to cast to IWshShortcut
                    IWshRuntimeLibrary.IWshShortcut link = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(s);
                    StartUpApp s1 = new StartUpApp();
                    s1.ValueName = Path.GetFileNameWithoutExtension(s);
                    s1.KeyDistination = alluserfolder;
                    s1.KeySource = path2;
                    s1.Value = s;
                    s1.Keyflag = false;
                    li.Add(s1);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return li;
        }

        /// <summary>
        /// Mirror of GetEnabledList. It reads the allusers and currentuser GarbeZo keys, then the
        /// currentuser and allusers disabled folders, and sets each Run key or Startup folder as
        /// the destination. Entry fields are filled the same way, so one StartUpApp shape covers
        /// both directions.
        /// </summary>
        public List<StartUpApp> GetDisabledList()
        {
            List<StartUpApp> li = new List<StartUpApp>();
            try
            {
                // A missing store key throws inside this try and only skips this source.
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\garbezo\startup\allusers", true);
                foreach (string vn in reg.GetValueNames())
                {
                    string va = reg.GetValue(vn) as string;
                    if (!String.IsNullOrEmpty(va))
                    {
                        StartUpApp s = new StartUpApp();
                        s.ValueName = vn;
                        s.KeySource = @"HKEY_LOCAL_MACHINE\SOFTWARE\garbezo\startup\allusers";
                        s.KeyDistination = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                        s.Value = va;
                        s.Keyflag = true;
                        li.Add(s);
                    }
                }
                reg.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\garbezo\startup\currentuser", true);
                foreach (string vn in reg.GetValueNames())
                {
                    string va = reg.GetValue(vn) as string;
                    if (!String.IsNullOrEmpty(va))
                    {
                        StartUpApp s = new StartUpApp();
                        s.ValueName = vn;
                        s.KeySource = @"HKEY_LOCAL_MACHINE\SOFTWARE\garbezo\startup\currentuser";
                        s.KeyDistination = @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                        s.Value = va;
                        s.Keyflag = true;
                        li.Add(s);
                    }
                }
                reg.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // This path is only recorded as a destination. Unlike in GetEnabledList it is never
            // enumerated, so its existence is not checked.
            string userprofile = System.Environment.GetEnvironmentVariable("USERPROFILE");
            string path = Path.Combine(userprofile, "Start Menu\\Programs\\Startup");

            WshShell shell = new WshShellClass();
            // No existence check here: currentuserfolder must name an existing folder, which
            // createKeys provides. An exception from GetFiles is not caught in this method.
            foreach (string s in Directory.GetFiles(currentuserfolder, "*.lnk"))
            {
                try
                {
                    //From Shell Link coclass we have to cast to IWshShortcut
                    IWshRuntimeLibrary.IWshShortcut link = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(s);
                    StartUpApp s1 = new StartUpApp();
                    s1.ValueName = Path.GetFileNameWithoutExtension(s);
                    s1.KeyDistination = path;
                    s1.KeySource = currentuserfolder;
                    s1.Value = s;
                    s1.Keyflag = false;
                    li.Add(s1);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            string allprofile = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            string path2 = Path.Combine(allprofile, "Start Menu\\Programs\\Startup");

            // Same rule for alluserfolder; its shortcuts get the all-users Startup folder as
            // destination.
            foreach (string s in Directory.GetFiles(alluserfolder, "*.lnk"))
            {
                try
                {
                    //From Shell Link coclass we have to cast to IWshShortcut
                    IWshRuntimeLibrary.IWshShortcut link = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(s);
                    StartUpApp s1 = new StartUpApp();
                    s1.ValueName = Path.GetFileNameWithoutExtension(s);
                    s1.KeyDistination = path2;
                    s1.KeySource = alluserfolder;
                    s1.Value = s;
                    s1.Keyflag = false;
                    li.Add(s1);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return li;
        }
        /// <summary>
        /// Runs Permission.SetPrivileges, then asks regHelper for the allusers and currentuser keys
        /// under HKEY_LOCAL_MACHINE\SOFTWARE, then sets and creates the two folders. An exception
        /// from the first three calls skips the folder steps and leaves both fields empty.
        /// </summary>
        private void createKeys()
        {
            Permission.SetPrivileges();
            int x = regHelper.createRegKey(BaseKeyType.HKEY_LOCAL_MACHINE, "SOFTWARE", @"GarbeZo\Startup\allusers");
            x = regHelper.createRegKey(BaseKeyType.HKEY_LOCAL_MACHINE, "SOFTWARE", @"GarbeZo\Startup\currentuser");
            // Both disabled folders, the all-users one included, sit under the current user's
            // ApplicationData.
            string rootpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Example: an ApplicationData of D:\A gives D:\A\garbezo\startup\allusers. The field
            // is set before the existence check, so it keeps this path even if creation fails.
            alluserfolder = Path.Combine(rootpath, @"garbezo\startup\allusers");

            if (!Directory.Exists(alluserfolder))
            {
                try
                {
                    // CreateDirectory also creates missing garbezo and startup parents. A failure
                    // is printed and the method goes on to the next folder.
                    Directory.CreateDirectory(alluserfolder);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            currentuserfolder = Path.Combine(rootpath, @"garbezo\startup\currentuser");
            if (!Directory.Exists(currentuserfolder))
            {
                try
                {
                    Directory.CreateDirectory(currentuserfolder);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

    }
}

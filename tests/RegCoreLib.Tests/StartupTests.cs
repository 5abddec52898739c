/*
 * Checks StartUpManager over the Run keys of HKCU and HKLM and a shortcut in the user's Startup
 * folder. After clearing all of these, the test writes four entries. It then checks that disabling
 * moves two of them into the disabled list with their command lines, that enabling restores them
 * under their original key, and that deleting removes one. Finally it checks that registry entries
 * are still listed once the Startup folders are gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using RegCoreLib.StartUp;
using Xunit;

namespace RegCoreLib.Tests
{
    public class StartupTests
    {
        const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        static string[] Names(List<StartUpApp> list)
        {
            // Sorting by ValueName makes the comparisons independent of the order the manager
            // lists entries in.
            return list.Select(a => a.ValueName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void DisableEnableAndDeleteMoveStartupEntries()
        {
            string root = TestEnv.Root;
            // These folders are emptied, and the GarbeZo and Run keys deleted below, so the lists
            // start from only the four entries written here.
            string startup = TestEnv.Fresh(Environment.GetEnvironmentVariable("USERPROFILE"), "Start Menu/Programs/Startup");
            TestEnv.Fresh(Environment.GetEnvironmentVariable("ALLUSERSPROFILE"), "Start Menu/Programs/Startup");
            TestEnv.Fresh(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "garbezo/startup");
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\GarbeZo", false);
            Registry.LocalMachine.DeleteSubKeyTree(Run, false);
            Registry.CurrentUser.DeleteSubKeyTree(Run, false);
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Run))
            {
                k.SetValue("UtOne", @"C:\One\one.exe");
                k.SetValue("UtTwo", @"C:\Two\two.exe /min");
            }
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Run))
            {
                k.SetValue("UtThree", @"C:\Three\three.exe");
            }
            // The shortcut is expected to be listed by its file name without ".lnk", as "UtFour".
            Lnk.Write(Path.Combine(startup, "UtFour.lnk"), @"C:\Four\four.exe", @"C:\Four", "Four");
            StartUpManager manager = new StartUpManager();
            string[] all = { "UtFour", "UtOne", "UtThree", "UtTwo" };
            Assert.Equal(all, Names(manager.GetEnabledList()));

            foreach (StartUpApp a in manager.GetEnabledList().Where(a => a.ValueName == "UtTwo" || a.ValueName == "UtFour"))
            {
                a.disable();
            }
            Assert.Equal(new[] { "UtOne", "UtThree" }, Names(manager.GetEnabledList()));
            List<StartUpApp> disabled = manager.GetDisabledList();
            Assert.Equal(new[] { "UtFour", "UtTwo" }, Names(disabled));
            // A disabled entry keeps its full command line, arguments included.
            Assert.Equal(@"C:\Two\two.exe /min", disabled.Single(a => a.ValueName == "UtTwo").Value);

            disabled.ForEach(a => a.enable());
            List<StartUpApp> enabled = manager.GetEnabledList();
            Assert.Equal(all, Names(enabled));
            Assert.Empty(manager.GetDisabledList());
            StartUpApp two = enabled.Single(a => a.ValueName == "UtTwo");
            // KeySource is the full root-qualified key name, so enabling puts UtTwo back under
            // HKCU rather than HKLM.
            Assert.Equal(new[] { @"HKEY_CURRENT_USER\" + Run, @"C:\Two\two.exe /min" }, new[] { two.KeySource, two.Value });

            // UtThree is deleted from the enabled list directly and must not move to the disabled
            // list.
            enabled.Single(a => a.ValueName == "UtThree").delete();
            Assert.Equal(new[] { "UtFour", "UtOne", "UtTwo" }, Names(manager.GetEnabledList()));
            Assert.Empty(manager.GetDisabledList());

            // A profile without the Startup folders still lists its registry entries.
            Directory.Delete(startup, true);
            // The all-users Start Menu is removed as a whole, so neither Startup folder remains.
            Directory.Delete(Path.Combine(Environment.GetEnvironmentVariable("ALLUSERSPROFILE"), "Start Menu"), true);
            // UtFour lived only in the deleted user Startup folder, so only the two HKCU Run
            // entries are left.
            Assert.Equal(new[] { "UtOne", "UtTwo" }, Names(manager.GetEnabledList()));
        }
    }
}

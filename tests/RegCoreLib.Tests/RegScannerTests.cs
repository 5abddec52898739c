/*
 * Plants broken and valid registry entries whose names carry a random id, runs every scanner from
 * ScannerManager, and checks which entries are reported. Scan turns each error into a lower-case
 * tag so that lookups are plain string matches. The later tests check that RegistryHelper removes
 * a reported key and value and that a later scan no longer reports them, and that Backup exports
 * keys and values to one .reg file that restores them after deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using RegCoreLib.RegCleaner;
using Xunit;

namespace RegCoreLib.Tests
{
    public class RegScannerTests
    {
        /// <summary>
        /// Relative to HKCU in these tests.
        /// </summary>
        const string Exts = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\";
        /// <summary>
        /// Relative to HKLM in these tests.
        /// </summary>
        const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// A null name creates the key with no value at all, which is how the empty keys below are
        /// made.
        /// </summary>
        static void Write(RegistryKey root, string key, string name, object value)
        {
            using (RegistryKey k = root.CreateSubKey(key))
            {
                // SetValue infers the kind from the object, so the int values in these tests are
                // stored as DWord and strings as String.
                if (name != null) k.SetValue(name, value);
            }
        }

        /// <summary>
        /// Every scanner of ScannerManager runs; each error as "scan|last key segment|value", lower case.
        /// </summary>
        static List<RegistryError> Scan(out List<string> tags)
        {
            List<RegistryError> errors = new List<RegistryError>();
            foreach (BaseScanner scanner in ScannerManager.GetInstance().GetScanners())
            {
                // Each scanner fills its own ErrorList during Startscan, which is collected right
                // after it runs.
                scanner.Startscan();
                errors.AddRange(scanner.ErrorList);
            }
            // The last key segment follows the final backslash of HKey.Name. For example, the
            // empty .<id>a key has an empty value, giving "file extensions|.<id>a|" with a
            // trailing bar.
            tags = errors.Select(e => (e.ScanName + "|" + e.HKey.Name.Substring(e.HKey.Name.LastIndexOf('\\') + 1) + "|" + e.Value).ToLowerInvariant()).ToList();
            return errors;
        }

        [Fact]
        public void ScannersReportBrokenEntries()
        {
            // The id is "rs" plus the first 8 hex digits of a new Guid, so entries from different
            // runs or tests never share names.
            string root = TestEnv.Root, id = "rs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string here = Path.Combine(root, id + "here.exe");
            // here.exe exists, so the Run entry that points at it must not be reported.
            File.WriteAllText(here, "");
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            Directory.CreateDirectory(fonts);
            // The Fonts folder gets <id>here.ttf, so only the <id>gone font entry is missing.
            File.WriteAllText(Path.Combine(fonts, id + "here.ttf"), "");
            // The tag expected for this entry keeps only the quoted executable path, lower-cased,
            // without "%1"; the key's last segment is "command".
            Write(Registry.ClassesRoot, id + @"open\shell\open\command", "", "\"C:\\Missing" + id + "\\app.exe\" \"%1\"");
            Write(Registry.ClassesRoot, id + "empty", null, null);
            Write(Registry.CurrentUser, Exts + "." + id + "a", null, null);
            // Extension .<id>b has an OpenWithList subkey with a value, and the final assert
            // expects it not to be reported.
            Write(Registry.CurrentUser, Exts + "." + id + @"b\OpenWithList", "a", "x.exe");
            Write(Registry.LocalMachine, Run, id + "gone", @"C:\Missing" + id + @"\run.exe /auto");
            Write(Registry.LocalMachine, Run, id + "here", here);
            // For MUICache the value name is the missing path, and that name is what appears in
            // the tag.
            Write(Registry.CurrentUser, @"Software\Microsoft\Windows\ShellNoRoam\MUICache", @"C:\Missing" + id + @"\mui.exe", "Mui");
            Write(Registry.LocalMachine, @"Software\Microsoft\Windows NT\CurrentVersion\Fonts", id + "gone", id + "gone.ttf");
            Write(Registry.LocalMachine, @"Software\Microsoft\Windows NT\CurrentVersion\Fonts", id + "here", id + "here.ttf");

            List<string> tags;
            Scan(out tags);

            foreach (string tag in new[] { "com error/open issue|command|c:\\missing" + id + "\\app.exe",
                "com error/no subkeys and values issue|" + id + "empty|" + id + "empty", "file extensions|." + id + "a|",
                "startup|run|" + id + "gone", "muicache|muicache|c:\\missing" + id + "\\mui.exe", "fonts missing|fonts|" + id + "gone" })
            {
                Assert.Contains(tag, tags);
            }
            // No tag may mention the .<id>b key, and none may end with <id>here: neither the Run
            // entry nor the font entry whose file exists.
            Assert.DoesNotContain(tags, t => t.Contains("." + id + "b") || t.EndsWith(id + "here"));
        }

        [Fact]
        public void RepairDeletesReportedKeyAndValue()
        {
            string root = TestEnv.Root, id = "rs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Write(Registry.CurrentUser, Exts + "." + id + "k", null, null);
            Write(Registry.LocalMachine, Run, id + "v", @"C:\Missing" + id + @"\run.exe");
            List<string> tags;
            List<RegistryError> errors = Scan(out tags);
            // Single requires exactly one error, across all scanners, for the planted extension
            // key and one for the planted Run value.
            RegistryError key = errors.Single(e => e.HKey.Name.EndsWith("." + id + "k"));
            RegistryError value = errors.Single(e => e.Value == id + "v");

            RegistryHelper helper = new RegistryHelper();
            // HKey.ToString gives the full key name that deleteRegKey and deleteRegValue take;
            // each must return 0.
            Assert.Equal(0, helper.deleteRegKey(key.HKey.ToString()));
            Assert.Equal(0, helper.deleteRegValue(value.HKey.ToString(), value.Value));
            // Mono's Registry keeps an open key's values in memory: close the scan's keys so it reads the files again.
            errors.ForEach(e => e.HKey.Close());

            Assert.Null(Registry.CurrentUser.OpenSubKey(Exts + "." + id + "k"));
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(Run))
            {
                Assert.Null(run.GetValue(id + "v"));
            }
            // A fresh scan must report nothing that carries this run's id.
            Scan(out tags);
            Assert.DoesNotContain(tags, t => t.Contains(id));
        }

        [Fact]
        public void BackupRestoresExportedKeyAndValue()
        {
            string root = TestEnv.Root, id = "rs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Backup writes its files under Personal\GarbeZo; Fresh empties that folder so Single
            // below finds only this test's mf*.reg.
            string dir = TestEnv.Fresh(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GarbeZo");
            // The value holds backslashes and double quotes, which must come through export and
            // import unchanged.
            Write(Registry.CurrentUser, @"Software\" + id + @"k\Sub", "Name", @"C:\Some ""text""");
            Write(Registry.CurrentUser, @"Software\" + id + @"k\Sub", "Count", 26);
            Write(Registry.CurrentUser, @"Software\" + id + "v", "Count", 26);
            // -2 is stored as a DWord and must read back as the signed int -2.
            Write(Registry.CurrentUser, @"Software\" + id + "v", "Mask", -2);
            Write(Registry.CurrentUser, @"Software\" + id + "v", "App", @"""C:\Tools\app.exe"" /auto");

            Backup.Backup backup = new Backup.Backup();
            backup.prepareToBackup();
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\" + id + "k"))
            using (RegistryKey v = Registry.CurrentUser.OpenSubKey(@"Software\" + id + "v"))
            {
                // A KEY error with an empty value exports the whole key including Sub, while each
                // VALUE error exports only its named value.
                backup.ExportRegError(new RegistryError(true, "t", k, "", RegistryError.errtype.KEY));
                backup.ExportRegError(new RegistryError(true, "t", v, "Count", RegistryError.errtype.VALUE));
                backup.ExportRegError(new RegistryError(true, "t", v, "App", RegistryError.errtype.VALUE));
                backup.ExportRegError(new RegistryError(true, "t", v, "Mask", RegistryError.errtype.VALUE));
            }
            // Both keys are removed, so everything read below can only come from the import.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + id + "k");
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + id + "v");

            // All four exports must have gone into a single mf*.reg file.
            backup.ImportKey(Directory.GetFiles(dir, "mf*.reg").Single());

            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\" + id + @"k\Sub"))
            using (RegistryKey v = Registry.CurrentUser.OpenSubKey(@"Software\" + id + "v"))
            {
                Assert.Equal(@"C:\Some ""text""", k.GetValue("Name"));
                Assert.Equal(26, k.GetValue("Count"));
                Assert.Equal(26, v.GetValue("Count"));
                Assert.Equal(-2, v.GetValue("Mask"));
                Assert.Equal(@"""C:\Tools\app.exe"" /auto", v.GetValue("App"));
            }
        }
    }
}

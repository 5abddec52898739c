/*
 * Builds fake uninstall entries and Start Menu shortcuts, then checks what UninstallManager reads
 * back. The registry test writes four entries, and only the two with an UninstallString and a
 * non-KB key name may be listed. The shortcut test writes .lnk files through Lnk, a small binary
 * writer, in the all-users folder and in a per-user subfolder, then checks the target, working
 * folder and description read from each file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using RegCoreLib.Uninstall;
using Xunit;

namespace RegCoreLib.Tests
{
    public class UninstallTests
    {
        [Fact]
        public void PopulateListsProgramsWithNameAndUninstallString()
        {
            string root = TestEnv.Root;
            string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(uninstall + "UtAlpha"))
            {
                k.SetValue("DisplayName", "Alpha");
                k.SetValue("UninstallString", @"C:\Alpha\unins.exe");
                k.SetValue("InstallLocation", @"C:\Alpha");
                // An empty DisplayIcon must come back as a null Iconpath, not an empty string.
                k.SetValue("DisplayIcon", "");
                // Stored as a DWord so the test checks the number is turned into the string "1" in
                // Apptype.
                k.SetValue("WindowsInstaller", 1, RegistryValueKind.DWord);
            }
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(uninstall + "UtBeta"))
            {
                k.SetValue("DisplayName", "Beta");
                k.SetValue("UninstallString", @"C:\Beta\unins.exe");
            }
            // Has no UninstallString, so it must not be listed.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(uninstall + "UtNoUninstall"))
            {
                k.SetValue("DisplayName", "Gamma");
            }
            // Has every value but a KB-style key name, which must also keep it out of the list.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(uninstall + "KB977165"))
            {
                k.SetValue("DisplayName", "Update");
                k.SetValue("UninstallString", @"C:\Windows\kb.exe");
            }

            var apps = new UninstallManager().populate();

            Assert.DoesNotContain(apps, a => a.Name == "Gamma" || a.Name == "Update");
            AppUninstall alpha = Assert.Single(apps, a => a.Name == "Alpha");
            AppUninstall beta = Assert.Single(apps, a => a.Name == "Beta");
            Assert.EndsWith(@"\UtAlpha", alpha.RegKey, StringComparison.OrdinalIgnoreCase);
            Assert.Equal(new[] { @"C:\Alpha\unins.exe", @"C:\Alpha", null, "1" },
                new[] { alpha.UninstallPath, alpha.InstallPath, alpha.Iconpath, alpha.Apptype });
            // Beta has no InstallLocation or WindowsInstaller value, so both must come back null.
            Assert.Equal(new[] { @"C:\Beta\unins.exe", null, null },
                new[] { beta.UninstallPath, beta.InstallPath, beta.Apptype });
        }

        [Fact]
        public void RetrieveSHReadsAllUsersAndUserProgramShortcuts()
        {
            string root = TestEnv.Root;
            string all = Path.Combine(Environment.GetEnvironmentVariable("ALLUSERSPROFILE"), "Start Menu/Programs");
            // A subfolder under the user's Programs folder, so finding UtViewer shows that nested
            // folders are searched.
            string user = TestEnv.Fresh(Environment.GetEnvironmentVariable("USERPROFILE"), "Start Menu/Programs/UtTools");
            Directory.CreateDirectory(all);
            Lnk.Write(Path.Combine(all, "UtEditor.lnk"), @"C:\Editor\edit.exe", @"C:\Editor", "Edits text");
            Lnk.Write(Path.Combine(user, "UtViewer.lnk"), @"C:\Viewer\view.exe", @"C:\Work", "Shows pictures");

            var shortcuts = new UninstallManager().retrieveSH();

            // The name is the file name without its .lnk extension.
            Appshortcut editor = Assert.Single(shortcuts, s => s.Name == "UtEditor");
            Appshortcut viewer = Assert.Single(shortcuts, s => s.Name == "UtViewer");
            Assert.Equal(new[] { @"C:\Editor\edit.exe", @"C:\Editor", "Edits text" },
                new[] { editor.Target, editor.Workingfolder, editor.Description });
            Assert.True(File.Exists(editor.Shortcut));
            Assert.Equal(new[] { @"C:\Viewer\view.exe", @"C:\Work", "Shows pictures" },
                new[] { viewer.Target, viewer.Workingfolder, viewer.Description });
        }
    }

    /// <summary>
    /// Writes a minimal Shell Link file: header, LinkInfo with a local base path, and the name and
    /// working directory as Unicode string data.
    /// </summary>
    internal static class Lnk
    {
        public static void Write(string file, string target, string workdir, string description)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0x4C);
            w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            // The flag bits are fixed so the reader looks for the LinkInfo block, the two strings
            // and the working directory this writer emits.
            w.Write(0x2 | 0x4 | 0x10 | 0x80);
            w.Write(new byte[36]);
            w.Write(1);
            w.Write(new byte[12]);
            byte[] path = Encoding.ASCII.GetBytes(target + "\0");
            // 0x1C + 17 = 45, the offset of the path inside the block: the 11 ints take 44 bytes,
            // plus the zero byte written before the path.
            int pathAt = 0x1C + 17;
            // The first int is the block's full length; for "C:\Editor\edit.exe" (19 bytes with
            // its terminator) that is 45 + 19 + 1 = 65. Offset 0x1C points at the int 17, which
            // starts a 17-byte part (four ints and a zero byte) ending at 45, and its 16 points at
            // the zero byte at offset 44.
            foreach (int v in new[] { pathAt + path.Length + 1, 0x1C, 1, 0x1C, pathAt, 0, pathAt + path.Length, 17, 3, 0, 16 })
            {
                w.Write(v);
            }
            w.Write((byte)0);
            w.Write(path);
            // The byte at pathAt + path.Length, the offset the block lists last but one.
            w.Write((byte)0);
            foreach (string s in new[] { description, workdir })
            {
                // Each string is written as a 16-bit character count followed by UTF-16 bytes,
                // description first, then working directory.
                w.Write((ushort)s.Length);
                w.Write(Encoding.Unicode.GetBytes(s));
            }
            // A zero int after the strings ends the file.
            w.Write(0);
            File.WriteAllBytes(file, ms.ToArray());
        }
    }
}

/*
 * Checks hive compaction end to end against a hivelist written by the test. Only SOFTWARE points
 * at a file that exists, so CompactManager must return exactly that hive. Analyze must save the
 * live SOFTWARE key to NewHivePath, and Compact must later save the key as it then stands to
 * OldHivePath. MarkerIn reads each saved file back through the registry, so both files are checked
 * by what they hold and not only by their size.
 */
using System.IO;
using Microsoft.Win32;
using RegCoreLib.RegCompact;
using Xunit;

namespace RegCoreLib.Tests
{
    public class CompactTests
    {
        /// <summary>
        /// The content of a saved hive file, loaded into a scratch key of HKCU.
        /// </summary>
        private static object MarkerIn(string hiveFile, string scratch)
        {
            // The scratch key has to exist before restoreRegKey can load the hive file into it;
            // Close releases the handle straight away.
            Registry.CurrentUser.CreateSubKey(@"Software\" + scratch).Close();
            Assert.Equal(0, new RegistryHelper().restoreRegKey(@"HKEY_CURRENT_USER\Software\" + scratch, hiveFile));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\" + scratch + @"\CompactTest"))
            {
                // A hive saved from SOFTWARE holds CompactTest directly below its root, so once
                // restored the marker sits at Software\<scratch>\CompactTest.
                return key.GetValue("Marker");
            }
        }

        [Fact]
        public void AnalysesAndCompactsTheHivesOfHivelist()
        {
            string root = TestEnv.Root;
            string hive = Path.Combine(TestEnv.Fresh(root, @"Windows\System32\config"), "SOFTWARE");
            // The file holds 1 << 18 = 262144 zero bytes, which is the figure Sizebefore must
            // report after Analyze.
            File.WriteAllBytes(hive, new byte[1 << 18]);
            using (RegistryKey list = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\hivelist"))
            {
                // Only this entry names the file written above. The SYSTEM, SAM and SECURITY
                // entries name files that are never created, and Assert.Single below expects
                // SOFTWARE alone to come back.
                list.SetValue(@"\REGISTRY\MACHINE\SOFTWARE", @"\Device\HarddiskVolume2" + hive.Replace('/', '\\'));
                list.SetValue(@"\REGISTRY\MACHINE\SYSTEM", hive + "-system");
                list.SetValue(@"\REGISTRY\MACHINE\SAM", hive + "-sam");
                list.SetValue(@"\REGISTRY\MACHINE\SECURITY", hive + "-security");
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CompactTest"))
            {
                key.SetValue("Marker", "saved");
            }

            CompactKey compact = Assert.Single(CompactManager.GetInstance().GetCompactKeys());
            Assert.Equal(@"HKEY_LOCAL_MACHINE\SOFTWARE", compact.Key);

            Assert.Equal(0, compact.Analyze());
            Assert.Equal(1 << 18, compact.Sizebefore);
            // Sizeafter must equal the length of the file Analyze wrote, not a computed estimate.
            Assert.Equal(new FileInfo(compact.NewHivePath).Length, compact.Sizeafter);
            Assert.True(compact.CompactNeed);
            Assert.Equal("saved", MarkerIn(compact.NewHivePath, "CompactNew"));

            // The marker changes after Analyze, so finding "replaced" in OldHivePath shows that
            // Compact saved the key as it stood when Compact ran.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CompactTest"))
            {
                key.SetValue("Marker", "replaced");
            }
            Assert.Equal(0, compact.Compact());
            Assert.Equal("replaced", MarkerIn(compact.OldHivePath, "CompactOld"));
        }
    }
}

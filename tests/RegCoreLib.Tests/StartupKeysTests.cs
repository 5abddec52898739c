using System;
using System.IO;
using Microsoft.Win32;
using RegCoreLib.StartUp;
using Xunit;

namespace RegCoreLib.Tests
{
    public class StartupKeysTests
    {
        [Fact]
        public void StartUpManagerCreatesItsHoldingKeysAndFolders()
        {
            string root = TestEnv.Root;
            string folders = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "garbezo/startup");
            if (Directory.Exists(folders))
            {
                Directory.Delete(folders, true);
            }
            // HKLM\SOFTWARE, which every Windows has, holds the new keys.
            Registry.LocalMachine.CreateSubKey("SOFTWARE").Close();
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\GarbeZo", false);

            StartUpManager manager = new StartUpManager();

            foreach (string name in new[] { "allusers", "currentuser" })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GarbeZo\Startup\" + name))
                {
                    Assert.NotNull(key);
                }
                Assert.True(Directory.Exists(Path.Combine(folders, name)));
            }
            Assert.Empty(manager.GetDisabledList());
        }
    }
}

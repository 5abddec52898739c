using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Microsoft.Win32;
using RegCoreLib.Cleaner;
using RegCoreLib.RegCleaner;
using RegCoreLib.RegCompact;
using DorsaRel.Models;
using DorsaRel.ViewModels;
using GarbeZo.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorsaRel.Tests
{
    /// <summary>
    /// The program's models over the library, as the scanner screen drives them.
    /// </summary>
    public class ProgramModelTests
    {
        /// <summary>
        /// Throws unless `stubs/run --isolated` set the temporary folders and registry.
        /// </summary>
        private static void Isolated()
        {
            string root = Environment.GetEnvironmentVariable("REGCORE_TEST_ROOT");
            if (string.IsNullOrEmpty(root) || !Path.GetTempPath().StartsWith(root)
                || !Environment.GetFolderPath(Environment.SpecialFolder.Personal).StartsWith(root))
            {
                throw new InvalidOperationException("run the tests through `stubs/run --isolated`");
            }
        }

        [Fact]
        public void ScannerModelFindsEmptyExtensionKeyAsOneError()
        {
            Isolated();
            string ext = ".t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + ext).Close();

            ScannerModel model = new ScannerModel(new ExtScanner());
            model.Scan();

            ErrorModel error = Assert.Single(model.Errors, e => e.Error.HKey.Name.EndsWith(ext, StringComparison.OrdinalIgnoreCase));
            Assert.Equal(RegistryError.errtype.KEY, error.Error.Type);
            Assert.True(error.Selected);
            Assert.Equal(model.Errors.Count, model.Errorcount);
        }

        /// <summary>
        /// A second scan of one strategy lists each found file once, as the cleaner screen shows it.
        /// </summary>
        [Fact]
        public void CleanerStrategyModelRescanListsEachFileOnce()
        {
            Isolated();
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "rescan.tmp"), new byte[10]);
            BaseCleanerStrategy temp = CleanerManager.GetInstance().GetStrategies("System").Find(s => s.StrategyName == "User Temp. Files");

            CleanerStrategyModel model = new CleanerStrategyModel(temp);
            model.Scan();
            model.Scan();

            Assert.Single(model.FileInfoList, f => f.Path.EndsWith("rescan.tmp"));
            Assert.Equal(temp.FileInfoDictionary.Count, model.FileInfoList.Count);
        }

        /// <summary>
        /// The one-click console gives a hive's size after compaction on its "After Compact" line.
        /// </summary>
        [Fact]
        public void OneClickConsoleShowsSizeAfterCompact()
        {
            Isolated();
            OneClickViewModel oneClick = new OneClickViewModel();
            CompactModel compact = new CompactModel() { CompactKey = new CompactKey() { Name = "SOFTWARE", Sizebefore = 4096, Sizeafter = 1024 } };

            oneClick.UpdateConsoleWithCompactAnalyzing(compact, "Analyzing");

            Assert.Contains("------Before Compact:4096\r\n------After Compact:1024\r\n", oneClick.ConsoleInformation);
        }

        /// <summary>
        /// A quoted uninstaller path with an argument starts that program with the argument. The
        /// view model is made without its constructor, which lists programs with WPF icons.
        /// </summary>
        [Fact]
        public void UninstallStartsQuotedPathWithItsArguments()
        {
            Isolated();
            string dir = Path.Combine(Path.GetTempPath(), "Uninstall Me");
            Directory.CreateDirectory(dir);
            string uninstaller = Path.Combine(dir, "unins000.sh");
            File.WriteAllText(uninstaller, "#!/bin/sh\necho \"$1\" > \"" + dir + "/ran\"\n");
            Process.Start("chmod", "+x \"" + uninstaller + "\"").WaitForExit();

            object model = FormatterServices.GetUninitializedObject(typeof(UninstallViewModel));
            typeof(UninstallViewModel).GetMethod("uninstallOther", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(model, new object[] { "\"" + uninstaller + "\" /SILENT" });

            string ran = Path.Combine(dir, "ran");
            for (int i = 0; i < 100 && !File.Exists(ran); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("/SILENT", File.ReadAllText(ran).Trim());
        }
    }
}

using System;
using System.IO;
using Microsoft.Win32;
using RegCoreLib.RegCleaner;
using DorsaRel.Models;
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
    }
}

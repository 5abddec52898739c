using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RegCoreLib.Tests
{
    /// <summary>
    /// The isolated folders that `stubs/run --isolated` set before Mono started. Every test that
    /// reaches the file system or the registry calls Root first, so that no test runs against
    /// this machine's own folders.
    /// </summary>
    public static class TestEnv
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("REGCORE_TEST_ROOT");
                if (string.IsNullOrEmpty(root) || !Path.GetTempPath().StartsWith(root)
                    || !Environment.GetFolderPath(Environment.SpecialFolder.Personal).StartsWith(root))
                {
                    throw new InvalidOperationException("run the tests through `stubs/run --isolated`");
                }
                return root;
            }
        }

        /// <summary>
        /// A folder under one of the isolated settings, created fresh and empty.
        /// </summary>
        public static string Fresh(string baseDir, string relative)
        {
            string dir = Path.Combine(baseDir, relative.Replace('\\', '/'));
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

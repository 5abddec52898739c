using System.Collections.Generic;
using System.IO;
using System.Linq;
using RegCoreLib.Cleaner;
using RegCoreLib.Utility;
using Xunit;

namespace RegCoreLib.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void OffersIEExplorerAndSystemWhoseScanFindsTempFiles()
        {
            string temp = TestEnv.Fresh(Path.GetTempPath(), "smoke");
            string one = Path.GetFullPath(Path.Combine(temp, "one.tmp"));
            string two = Path.GetFullPath(Path.Combine(temp, "two.tmp"));
            File.WriteAllText(one, "1");
            File.WriteAllText(two, "22");

            List<string> offered = CleanerTests.Offered();
            Assert.Contains(SoftwareConstants.IE, offered);
            Assert.Contains(SoftwareConstants.EXPLORER_REGISTRY, offered);
            Assert.Contains(SoftwareConstants.SYSTEM, offered);

            List<BaseCleanerStrategy> system = CleanerManager.GetInstance().GetStrategies(SoftwareConstants.SYSTEM);
            system.ForEach(s => s.Scan());
            List<string> found = system.SelectMany(s => s.FileInfoDictionary.Keys).ToList();
            Assert.Contains(one, found);
            Assert.Contains(two, found);
        }
    }
}

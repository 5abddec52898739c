using System;
using Xunit;

namespace RegCoreLib.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void OffersSystem()
        {
            Assert.True(false, TestEnv.Root + "|" + System.IO.Path.GetTempPath() + "|" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+ "|" + Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"|"+Environment.GetEnvironmentVariable("ProgramFiles(x86)") + "|" + Environment.GetEnvironmentVariable("MONO_IOMAP"));
        }
    }
}

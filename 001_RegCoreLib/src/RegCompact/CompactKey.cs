using System;

namespace RegCoreLib.RegCompact
{
    public class CompactKey : BaseCompactKey
    {
        public string HivePath { get; set; }
        public string HiveName { get; set; }
        public bool CompactNeed { get; set; }
        public override int Analyze() { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public override int Compact() { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

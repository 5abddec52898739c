using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RegCoreLib.Match
{
    public class BgWorkerByteByByteFileMatchingAdapter : BaseFileMatchingStrategy
    {
        public void SetBgWorker(BackgroundWorker worker) { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public override List<string> FindMatchingFiles(String fileToMatch, List<String> candidates) { throw new NotImplementedException(); /* PLACEHOLDER */ }
        public override List<List<string>> FindMatchingFiles(List<String> candidates) { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RegCoreLib.Match
{
    public class BgWorkerHashAlgorithmFileMatchingAdapter : HashAlgorithmFileMatchingStrategy
    {
        public void SetBgWorker(BackgroundWorker worker) { throw new NotImplementedException(); /* PLACEHOLDER */ }
    }
}

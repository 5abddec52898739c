using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RegCoreLib.Match
{
    /// <summary>
    /// Reports on the worker given by SetBgWorker, before each group is gathered, the number of
    /// files still to match.
    /// </summary>
    public class BgWorkerHashAlgorithmFileMatchingAdapter : HashAlgorithmFileMatchingStrategy
    {
        private BackgroundWorker bgWorker;

        public void SetBgWorker(BackgroundWorker worker)
        {
            this.bgWorker = worker;
        }

        protected override List<string> FindMatchingFiles(String path, Dictionary<string, byte[]> candidates)
        {
            if (this.bgWorker != null)
            {
                this.bgWorker.ReportProgress(candidates.Count);
            }
            return base.FindMatchingFiles(path, candidates);
        }
    }
}

using System;

namespace RegCoreLib.Cleaner
{
    public class QTDownloadCleanerStrategy : BaseCleanerStrategy
    {
        protected override void ImplementDelete()
        {
            throw new NotImplementedException(); /* PLACEHOLDER */
        }

        protected override void ImplementScan()
        {
            throw new NotImplementedException(); /* PLACEHOLDER */
        }
    }
}

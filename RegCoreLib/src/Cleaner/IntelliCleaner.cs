/*
 * Builds a cleaner whose strategy list is copied from a factory. The constructor calls
 * createCleaner, and calling it again later swaps in another factory's strategies.
 */
using RegCoreLib.ErrLog;
using System.Windows.Forms;
using RegCoreLib.Utility;
using RegCoreLib.Match;
using Microsoft.Win32;

namespace RegCoreLib.Cleaner
{
    internal class IntelliCleaner : BaseCleaner
    {
        private BaseCleanerFactory factory;

        public IntelliCleaner(BaseCleanerFactory factory)
        {
            this.factory = factory;
            createCleaner(factory);
        }

        public void createCleaner(BaseCleanerFactory factory)
        {
            this.factory = factory;
            // Clearing first means a second call replaces the list instead of appending to it.
            Strategies.Clear();
            foreach (BaseCleanerStrategy strategy in factory.Strategies)
            {
                Strategies.Add(strategy);
            }
        }
    }
}

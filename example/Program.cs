using System;
using System.Linq;
using RegCoreLib.Cleaner;
using RegCoreLib.Utility;

namespace Example
{
    /// <summary>
    /// Lists the cleanable applications, then scans the System cleaner's strategies and prints what
    /// each would remove. Nothing is deleted.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Cleanable applications: " + string.Join(", ", CleanerManager.GetInstance().GetCleanableApplication()));
            foreach (BaseCleanerStrategy strategy in CleanerManager.GetInstance().GetStrategies(SoftwareConstants.SYSTEM))
            {
                strategy.Scan();
                Console.WriteLine("{0}: {1} items, {2} bytes", strategy.StrategyName,
                    strategy.FileInfoDictionary.Count, strategy.FileInfoDictionary.Values.Sum());
                foreach (string entry in strategy.FileInfoDictionary.Keys.Take(5))
                {
                    Console.WriteLine("  " + entry);
                }
            }
        }
    }
}

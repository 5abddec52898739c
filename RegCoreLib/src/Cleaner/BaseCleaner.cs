/*
 * Holds an ordered list of cleaner strategies and runs them in two passes. Read calls Scan on each
 * strategy and then ReadHook, and Clean calls Delete on each and then CleanHook. Subclasses
 * override the hooks to act after each strategy is processed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace RegCoreLib.Cleaner
{
public class BaseCleaner
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private List<BaseCleanerStrategy> strategies;

        /// <summary>
        /// This returns the live list rather than a copy, so callers can change it directly without
        /// the duplicate check in addStrategy.
        /// </summary>
        public List<BaseCleanerStrategy> Strategies
        {
            get { return strategies; }
        }

        public BaseCleaner()
        {
            strategies = new List<BaseCleanerStrategy>();
        }

        /// <summary>
        /// Changing Strategies from inside Scan or ReadHook makes the foreach throw
        /// InvalidOperationException; the same applies to Clean.
        /// </summary>
        public void Read()
        {
            foreach (BaseCleanerStrategy bs in Strategies)
            {
                bs.Scan();
                ReadHook(bs);
            }
        }

        public void Clean()
        {
            foreach (BaseCleanerStrategy bs in Strategies)
            {
                bs.Delete();
                CleanHook(bs);
            }
        }

        /// <summary>
        /// Contains compares with Equals, so a strategy already present is not added again.
        /// </summary>
        public void addStrategy(BaseCleanerStrategy strategy)
        {
            if (!Strategies.Contains(strategy))
            {
                Strategies.Add(strategy);
            }
        }

        public void removeStrategy(BaseCleanerStrategy strategy)
        {
            if (Strategies.Contains(strategy))
            {
                Strategies.Remove(strategy);
            }
        }

        protected virtual void ReadHook(BaseCleanerStrategy strategy)
        {
        }

        protected virtual void CleanHook(BaseCleanerStrategy strategy)
        {
        }

    }
}

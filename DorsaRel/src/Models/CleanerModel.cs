/*
 * Groups one cleanable application with its strategy models. CreateCleaners fills the group from
 * the CleanerManager singleton. CleanerSelected pushes a tick down to every strategy. GetCopy
 * builds a second model that holds only the ticked strategies, as the same objects.
 */
using System.Collections.ObjectModel;
using RegCoreLib.Cleaner;
using UtiFramework;

namespace DorsaRel.Models
{
    /// <summary>
    /// One cleanable application with its strategies; ticking CleanerSelected ticks them all.
    /// </summary>
    public class CleanerModel : ModelBase
    {
        private string cleanerName;
        private bool cleanerSelected;
        private ObservableCollection<CleanerStrategyModel> strategies = new ObservableCollection<CleanerStrategyModel>();

        public string CleanerName
        {
            get { return cleanerName; }
            set { cleanerName = value; NotifyPropertyChanged("CleanerName"); }
        }

        public bool CleanerSelected
        {
            get { return cleanerSelected; }
            set
            {
                cleanerSelected = value;
                // Sets every strategy to the same value, whatever each one held before. A strategy
                // ticked alone is overwritten when the whole application is unticked.
                foreach (CleanerStrategyModel strategy in strategies)
                {
                    strategy.StrategySelected = value;
                }
                NotifyPropertyChanged("CleanerSelected");
            }
        }

        public ObservableCollection<CleanerStrategyModel> Strategies
        {
            get { return strategies; }
        }

        /// <summary>
        /// Appends the strategies and never clears the collection, so calling this twice for the
        /// same application lists each strategy twice.
        /// </summary>
        public void CreateCleaners(string app)
        {
            CleanerName = app;
            foreach (BaseCleanerStrategy strategy in CleanerManager.GetInstance().GetStrategies(app))
            {
                strategies.Add(new CleanerStrategyModel(strategy));
            }
        }

        /// <summary>
        /// A copy for the results list holding the selected strategies, with what they found.
        /// </summary>
        public CleanerModel GetCopy()
        {
            // The fields are set directly, so building the copy raises no PropertyChanged and
            // pushes nothing to strategies.
            CleanerModel copy = new CleanerModel() { cleanerName = cleanerName, cleanerSelected = cleanerSelected };
            foreach (CleanerStrategyModel strategy in strategies)
            {
                if (strategy.StrategySelected)
                {
                    // The copy shares the strategy objects; it does not clone them. With three
                    // strategies and two ticked, the copy holds those two, and changes to them
                    // show in both models.
                    copy.strategies.Add(strategy);
                }
            }
            return copy;
        }
    }
}

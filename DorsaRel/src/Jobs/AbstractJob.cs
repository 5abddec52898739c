namespace DorsaRel.Jobs
{
    /// <summary>
    /// This is a abstract class for regular cleaner, scanner and compact jobs
    /// </summary>
    public abstract class AbstractJob
    {
        /// <summary>
        /// Base for the one-click jobs. Each job implements process. ViewModelBase is the
        /// back-reference that OneClickViewModel assigns in its constructor.
        /// </summary>
        private string category;
        private UtiFramework.ViewModelBase viewModelBase;
        public abstract void process();

        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        public UtiFramework.ViewModelBase ViewModelBase
        {
            get
            {
                return viewModelBase;
            }
            set
            {
                viewModelBase = value;
            }
        }

    }
}

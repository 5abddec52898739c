using System.Collections.Generic;
using UtiFramework;

namespace DorsaRel.Util
{
    /// <summary>
    /// The one registry of live view models, by key ("cleaner", "clickone", "scanner", "defrag", or
    /// a module name). Services.ViewModelFactory reads and writes the same registry.
    /// </summary>
    public class GarbezoViewModelFactory
    {
        private static GarbezoViewModelFactory instance = new GarbezoViewModelFactory();
        private Dictionary<string, ViewModelBase> viewModels = new Dictionary<string, ViewModelBase>();

        private GarbezoViewModelFactory()
        {
        }

        public static GarbezoViewModelFactory Instance()
        {
            return instance;
        }

        /// <summary>
        /// A later registration under the same key replaces the earlier one.
        /// </summary>
        public void RegisterViewModelBase(string controlType, ViewModelBase viewModel)
        {
            lock (viewModels)
            {
                viewModels[controlType] = viewModel;
            }
        }

        /// <summary>
        /// The view model registered under controlType, or null.
        /// </summary>
        public ViewModelBase RetriveViewModelBase(string controlType)
        {
            lock (viewModels)
            {
                ViewModelBase viewModel;
                viewModels.TryGetValue(controlType, out viewModel);
                return viewModel;
            }
        }
    }
}

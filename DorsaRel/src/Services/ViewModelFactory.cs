using UtiFramework;
using DorsaRel.Util;

namespace DorsaRel.Services
{
    /// <summary>
    /// Static access to GarbezoViewModelFactory's registry of live view models.
    /// </summary>
    public static class ViewModelFactory
    {
        public static void Init(ViewModelBase viewModel, string key)
        {
            GarbezoViewModelFactory.Instance().RegisterViewModelBase(key, viewModel);
        }

        public static ViewModelBase GetViewModel(string key)
        {
            return GarbezoViewModelFactory.Instance().RetriveViewModelBase(key);
        }
    }
}

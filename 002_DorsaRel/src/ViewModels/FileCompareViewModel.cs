using UtiFramework;
using DorsaRel.Models;
using System.Windows.Forms;
using RegCoreLib.Cleaner;
using RegCoreLib;
using DorsaRel.Util.Cleaner;
using DorsaRel.Util.Rescue;
using System.Windows.Threading;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Holds no state. The constructor does nothing.
    /// </summary>
    public class FileCompareViewModel : ViewModelBase
    {
        public FileCompareViewModel()
        {
        }
    }
}

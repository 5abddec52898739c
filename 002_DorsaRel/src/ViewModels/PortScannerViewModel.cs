using UtiFramework;

namespace DorsaRel.ViewModels
{
    /// <summary>
    /// Has no members beyond those of ViewModelBase.
    /// </summary>
    public class PortScannerViewModel : ViewModelBase
    {
    }
}

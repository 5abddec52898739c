using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for PortScannerView.xaml
    /// </summary>
    public partial class PortScannerView : UserControl
    {
        public PortScannerView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for RegScannerView.xaml
    /// </summary>
    public partial class RegScannerView : UserControl
    {
        public RegScannerView()
        {
            InitializeComponent();
        }
    }
}

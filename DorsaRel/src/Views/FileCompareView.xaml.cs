using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for FileCompareView.xaml
    /// </summary>
    public partial class FileCompareView : UserControl
    {
        public FileCompareView()
        {
            InitializeComponent();
        }
    }
}

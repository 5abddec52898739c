using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for LiveProcessView.xaml
    /// </summary>
    public partial class LiveProcessView : UserControl
    {
        public LiveProcessView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for StartUpMgrView.xaml
    /// </summary>
    public partial class StartUpMgrView : UserControl
    {
        /// <summary>
        /// Only loads the markup. This view has no code-behind logic.
        /// </summary>
        public StartUpMgrView()
        {
            InitializeComponent();
        }
    }
}

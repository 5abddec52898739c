using System.Windows;
using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for RestoreView.xaml
    /// </summary>
    public partial class RestoreView : UserControl
    {
        /// <summary>
        /// Only loads the markup with its list and busy control.
        /// </summary>
        public RestoreView()
        {
            InitializeComponent();
        }
    }
}

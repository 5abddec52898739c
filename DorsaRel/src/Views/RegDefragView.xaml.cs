using System.Windows;
using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for RegDefragView.xaml
    /// </summary>
    public partial class RegDefragView : UserControl
    {
        /// <summary>
        /// Only loads the markup. All content is defined in XAML.
        /// </summary>
        public RegDefragView()
        {
            InitializeComponent();
        }
    }
}

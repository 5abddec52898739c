using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for TweakView.xaml
    /// </summary>
    public partial class TweakView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and sets the named scandock field.
        /// </summary>
        public TweakView()
        {
            InitializeComponent();
        }
    }
}

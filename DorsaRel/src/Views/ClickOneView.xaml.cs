using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for ClickOneView.xaml
    /// </summary>
    public partial class ClickOneView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and sets clickdock and busyAnimation.
        /// </summary>
        public ClickOneView()
        {
            InitializeComponent();
        }
    }
}

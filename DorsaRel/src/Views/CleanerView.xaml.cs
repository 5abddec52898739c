using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for CleanerView.xaml
    /// </summary>
    public partial class CleanerView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and sets selectAll, cleandock, ex and busyAnimation.
        /// </summary>
        public CleanerView()
        {
            InitializeComponent();
        }
    }
}

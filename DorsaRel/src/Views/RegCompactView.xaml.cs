using System.Windows;
using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for RegCompactView.xaml
    /// </summary>
    public partial class RegCompactView : UserControl
    {
        /// <summary>
        /// Only loads the markup with its panel and busy control.
        /// </summary>
        public RegCompactView()
        {
            InitializeComponent();
        }
    }
}

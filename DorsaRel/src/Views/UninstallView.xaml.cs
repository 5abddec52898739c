using System.Windows.Controls;
using System.Windows;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for UninstallView.xaml
    /// </summary>
    public partial class UninstallView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and sets the named listview field.
        /// </summary>
        public UninstallView()
        {
            InitializeComponent();  
        }
    }
}

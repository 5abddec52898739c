/*
 * Code-behind for the duplicate remover view. Its constructor only loads the XAML-defined UI and
 * adds no logic.
 */
using DorsaRel.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DorsaRel.Views
{
    /// <summary>
    /// Interaction logic for DuplicateRemoverView.xaml
    /// </summary>
    public partial class DuplicateRemoverView : UserControl
    {
        public DuplicateRemoverView()
        {
            InitializeComponent();
        }
    }
}

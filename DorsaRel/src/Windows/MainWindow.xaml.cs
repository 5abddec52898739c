using System.Windows;

namespace DorsaRel.Windows
{
    /// <summary>
    /// The program's window; its view model is DorsaRel.ViewModels.MainWindowViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

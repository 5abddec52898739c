using System.Windows;

namespace DorsaRel
{
    /// <summary>
    /// The program's start: App.xaml opens Windows/MainWindow.xaml.
    /// </summary>
    public partial class App : Application
    {
    }
}

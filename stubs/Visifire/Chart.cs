// Stand-in for the Visifire chart renderer (Visifire.Charts.Chart): a plain WPF ItemsControl that
// lists the points bound to ItemsSource through the caller's ItemTemplate, drawing no chart.
using System.Windows.Controls;

namespace Visifire.Charts
{
    public class Chart : ItemsControl
    {
    }
}

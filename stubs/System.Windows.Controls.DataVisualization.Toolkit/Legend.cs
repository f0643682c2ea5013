// Stand-in for the charting toolkit (System.Windows.Controls.DataVisualization.Toolkit): the chart's
// legend.
namespace System.Windows.Controls.DataVisualization
{
    /// <summary>
    /// Lists one entry per slice, in a plain ItemsControl.
    /// </summary>
    public class Legend : ItemsControl
    {
    }
}

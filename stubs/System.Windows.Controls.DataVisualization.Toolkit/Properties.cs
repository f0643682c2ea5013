// Stand-in for the charting toolkit (System.Windows.Controls.DataVisualization.Toolkit): the chart's
// template lives in Themes/Generic.xaml of this assembly.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

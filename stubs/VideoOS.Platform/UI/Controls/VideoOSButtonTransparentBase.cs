// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): a button showing a built-in icon,
// here a plain Button that shows the icon's name.
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSButtonTransparentBase : Button
    {
        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register(nameof(IconSource), typeof(VideoOSIconBuiltInSource), typeof(VideoOSButtonTransparentBase), new PropertyMetadata(null, OnIconSourceChanged));

        public VideoOSIconBuiltInSource IconSource
        {
            get { return (VideoOSIconBuiltInSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        private static void OnIconSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((VideoOSButtonTransparentBase)d).Content = (e.NewValue as VideoOSIconBuiltInSource)?.Icon.ToString();
        }
    }
}

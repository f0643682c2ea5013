/*
 * Maps each message box icon type to an image pack URI and to a side-panel brush and a main-panel
 * brush, and maps expanding-message heights to numbers. The brushes are looked up by key in the
 * application's resources, so each lookup depends on those keys being defined where
 * Application.Current can reach them. Unmatched enum values fall back to an empty path, a white
 * brush or a height of 32.
 */
using System.Windows;
using System.Windows.Media;

namespace VideoOS.Diagnostics.Tool.UI.Common
{
    internal class CommonUtils
    {
        /// <summary>
        /// Adds the right icon to every type of messagebox
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static string GetImageSourceFromEnum(Controls.MessageBoxIconType type)
        {
            // Pack URIs with the application authority point to resources built into the main
            // assembly; any other type yields an empty string.
            switch (type)
            {
                case Controls.MessageBoxIconType.Info:
                    return "pack://application:,,,/info@2x.png";
                case Controls.MessageBoxIconType.Success:
                    return "pack://application:,,,/success@2x.png";
                case Controls.MessageBoxIconType.Warning:
                    return "pack://application:,,,/warning@2x.png";
                case Controls.MessageBoxIconType.Error:
                    return "pack://application:,,,/error@2x.png";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Adds the right color for the right side panel of every messagebox
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static SolidColorBrush GetRightPanelBrushFromEnum(Controls.MessageBoxIconType type)
        {
            switch (type)
            {
                case Controls.MessageBoxIconType.Info:
                    // TryFindResource returns null for a missing key, and the cast then yields a
                    // null brush instead of throwing; a resource of another type under the key
                    // would make the cast throw.
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushN43");
                case Controls.MessageBoxIconType.Success:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushC33");
                case Controls.MessageBoxIconType.Warning:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushW50");
                case Controls.MessageBoxIconType.Error:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushD39");
                default:
                    // Builds a new brush on each call instead of reusing a shared resource.
                    return new SolidColorBrush(Colors.White);
            }
        }

        /// <summary>
        /// Adds the right color for the main panel of every messagebox
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static SolidColorBrush GetMainPanelBrushFromEnum(Controls.MessageBoxIconType type)
        {
            // Same lookup pattern as the side-panel method, using the main-panel keys.
            switch (type)
            {
                case Controls.MessageBoxIconType.Info:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushN95N13");
                case Controls.MessageBoxIconType.Success:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushC97C8");
                case Controls.MessageBoxIconType.Warning:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushW97W8");
                case Controls.MessageBoxIconType.Error:
                    return (SolidColorBrush)Application.Current.TryFindResource("VideoOSBrushD97D8");
                default:
                    return new SolidColorBrush(Colors.White);
            }
        }

        /// <summary>
        /// Small gives 24, Medium 32 and Large 40.
        /// </summary>
        internal static int GetHeightFromEnum(Controls.ExpandingMessageHeight type)
        {
            switch (type)
            {
                case Controls.ExpandingMessageHeight.Small:
                    return 24;
                case Controls.ExpandingMessageHeight.Medium:
                    return 32;
                case Controls.ExpandingMessageHeight.Large:
                    return 40;
                // Any other value falls back to 32, the same as Medium.
                default:
                    return 32;
            }
        }


    }
}

// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): names one of the built-in icons.
namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSIconBuiltInSource
    {
        public enum Icons
        {
            Copy,
            Delete,
            Folder
        }

        public enum Appearances
        {
            Neutral
        }

        public Icons Icon { get; set; }

        public Appearances Appearance { get; set; }
    }
}

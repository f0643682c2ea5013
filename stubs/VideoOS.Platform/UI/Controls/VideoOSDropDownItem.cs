// Stand-in for the maker's SDK (VideoOS.Platform.UI.Controls): one entry of a drop-down.
namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A drop-down entry; the drop-down shows its Data.
    /// </summary>
    public class VideoOSDropDownItem
    {
        public object Data { get; set; }
    }
}

// Stand-in for the maker's SDK (VideoOS.Platform.SDK.UI): start-up of the SDK's UI part.
namespace VideoOS.Platform.SDK.UI
{
    public static class Environment
    {
        /// <summary>
        /// Nothing is to be set up for the stand-in.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}

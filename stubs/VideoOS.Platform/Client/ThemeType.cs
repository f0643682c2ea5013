// Stand-in for the maker's SDK (VideoOS.Platform.Client): the theme a change-theme message asks for.
namespace VideoOS.Platform.Client
{
    public enum ThemeType
    {
        Light
    }
}

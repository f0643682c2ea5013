// Stand-in for the maker's database utilities (VideoOS.Utilities.Database): the product database
// that a connection is for.
namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// The product server whose database a connection reaches.
    /// </summary>
    public enum SqlConnectionServerType
    {
        ManagementServer,
        IDP,
        EventServer,
        LogServer
    }
}

// Stand-in for the maker's SDK (VideoOS.Platform): the identifier of a message's sender or
// destination, which nothing here reads.
namespace VideoOS.Platform
{
    public class FQID
    {
    }
}

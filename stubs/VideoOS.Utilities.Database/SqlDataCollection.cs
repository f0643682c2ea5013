// Stand-in for the maker's database utilities (VideoOS.Utilities.Database): the rows of a result.
using System.Collections.Generic;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// The rows of one query result, in the order the server returned them.
    /// </summary>
    public class SqlDataCollection : List<SqlDataElement>
    {
    }
}

// Stand-in for the maker's database utilities (VideoOS.Utilities.Database): one row of a result.
using System;
using System.Collections.Generic;
using System.Data;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// One row of a query result: the column values in order, with DBNull given as null.
    /// </summary>
    public class SqlDataElement : List<object>
    {
        internal SqlDataElement(IDataRecord record)
        {
            for (int i = 0; i < record.FieldCount; i++)
            {
                object value = record.GetValue(i);
                Add(value == DBNull.Value ? null : value);
            }
        }
    }
}

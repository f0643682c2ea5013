/*
 * Groups one database's SqlManager with its drop-down entry, its schemes and its full table list.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    internal class DatabaseItem
    {
        /// <summary>
        /// Represents the main component for working with database
        /// </summary>
        public SqlManager SqlManager { get; set; }
        /// <summary>
        /// Entry shown for this database in a drop-down.
        /// </summary>
        public VideoOSDropDownItem Item { get; set; }
        public List<SchemeItem> Schemes { get; set; }
        public List<Table> AllTables { get; set; }
    }
}

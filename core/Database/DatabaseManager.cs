using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;

namespace VideoOS.Diagnostics.Tools.Core.Database
{
    /// <summary>
    /// The database tables chosen for export.
    /// </summary>
    public sealed class DatabaseManager
    {
        #region Singleton

        public static DatabaseManager Instance { get; } = new DatabaseManager();

        private DatabaseManager()
        {
        }

        #endregion Singleton

        #region Private Fields

        private readonly List<Table> _selectedTables = new List<Table>();

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// The tables chosen for export.
        /// </summary>
        public IReadOnlyList<Table> SelectedTables => _selectedTables;

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Chooses the table for export, or leaves it out. A table that was not found (null) is
        /// not chosen.
        /// </summary>
        public void UpdateSelected(Table table, bool selected)
        {
            if (table == null)
            {
                return;
            }

            _selectedTables.Remove(table);
            if (selected)
            {
                _selectedTables.Add(table);
            }
        }

        public void Clear()
        {
            _selectedTables.Clear();
        }

        #endregion Public Methods
    }
}

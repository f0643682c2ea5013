/*
 * Static helpers that find the DataGrid inside a VideoOSTable and adjust it, plus one
 * resource-holder control shared by the whole program. If no DataGrid is found, both table methods
 * do nothing.
 */
using System.Windows.Controls;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tool.MVVM.Views;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    /// <summary>
    /// Class designed to manage some stuff for controls
    /// </summary>
    public class ControlManager
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller through this
        /// static field.
        /// </summary>
        internal static ResourceHolderUserControl ResourceHolderUserControl = new ResourceHolderUserControl();

        /// <summary>
        /// Manipulate the Scroll speed in <see cref="VideoOSTable"/>
        /// </summary>
        /// <param name="table"></param>
        /// <param name="scrollUnit"></param>
        /// <param name="rowHeight"></param>
        internal static void SetTableScrollUnit(VideoOSTable table, ScrollUnit scrollUnit, int rowHeight = 0)
        {
            DataGrid dataGrid = table.FindChild<DataGrid>();
            if (dataGrid != null)
            {
                // A rowHeight of 0, the default, leaves the grid's current row height as it is.
                if (rowHeight != 0)
                    dataGrid.RowHeight = rowHeight;
                // Pixel scrolls smoothly by pixels, while Item jumps a whole row per step.
                VirtualizingPanel.SetScrollUnit(dataGrid, scrollUnit);
            }
        }

        internal static void FixTableSortingCrash(VideoOSTable table)
        {
            DataGrid dataGrid = table.FindChild<DataGrid>();
            if (dataGrid != null)
            {
                // A read-only grid with no new-row placeholder never enters an add or edit
                // transaction, and WPF refuses to sort during one.
                dataGrid.IsReadOnly = true;
                dataGrid.CanUserAddRows = false;
            }
        }
    }
}

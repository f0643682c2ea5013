/*
 * Declares four enumerations of named choices. None sets explicit values, so each member's number
 * is its position counting from zero.
 */
namespace VideoOS.Diagnostics.Tool.MVVM
{
    public enum DatabaseExport
    {
        NotIncluded,
        FullBackup,
        SelectedTables
    }
    public enum LogsAndDiagnosticsTab
    {
        LogsAndDiagnosticsDefault,
        LogsAndDiagnosticsExistingReports,
        LogsAndDiagnosticsCollectedReport,
        UpgradePrerequisitesCheckView
    }
    public enum DebugMonitorPage
    {
        DebugMonitorDefault,
        DebugMonitorExistingLogs,
        DebugMonitorOpenLog,
        DebugMonitorDebugMode,
        DebugMonitorProductNotFound
    }

    public enum LogsPeriod
    {
        OneDay,
        OneWeek,
        TwoWeeks,
        OneMonth,
        /// <summary>
        /// Custom has the underlying value 4. Inserting a member above it would shift that number.
        /// </summary>
        Custom
    }
}

/*
 * Gathers a user's choices for a diagnostics collection (case number, output folder, logs, dumps,
 * database export, extra files) and pushes them into shared singleton collectors. The window's
 * primary button runs CollectLogs, which validates input, configures each collector in turn and
 * sets DialogResult when every step passes. StartCollectingLogsProcess must come after it, since
 * it reads DatabaseExport and DatabaseCreator flags, checks SQL reachability on a background
 * thread and then runs the collector. Database, schema and table lists load lazily after a
 * successful background connection test, and process lists load when a dump type is picked.
 * Completion is marshalled to the UI thread and ends with Cleanup, which resets the singletons.
 */
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Scripts;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.SystemData.Elements;
using VideoOS.Diagnostics.Tools.Core.Threading;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Platform.UI.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Windows.Controls;
using VideoOS.Diagnostics.Tools.Core.Extensions;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    /// <summary>
    /// Holds dialog state for one collection run; the constructor resets every shared collector, so
    /// creating a new instance also discards settings left by an earlier run.
    /// </summary>
    public class LogAndDiagnosticsCollectLogsViewModel : ViewModelBase
    {
        /// <summary>
        /// The dialog whose message bars and DialogResult this view model drives; the constructor
        /// hands the window its button commands only when it is non-null.
        /// </summary>
        private VideoOSWindowSimple _window;
        /// <summary>
        /// Owning view model, used for the loading page text, its visibility and the completion and
        /// failure message boxes.
        /// </summary>
        private MainViewModel MainVM;
        /// <summary>
        /// Filled by GetDatabaseInformation on a worker thread and read afterwards on the UI
        /// thread; it stays null until the first load runs.
        /// </summary>
        private List<DatabaseItem> databases;
        /// <summary>
        /// Label of the database last picked in the databases dropdown; IncludeDataBaseBackUp needs
        /// it, with the schema name, to find the selected tables.
        /// </summary>
        private string _selectedDatabaseName;
        /// <summary>
        /// Schema name last picked; together with _selectedDatabaseName it scopes the FindTable
        /// lookups for the export.
        /// </summary>
        private string _selectedSchemeName;
        /// <summary>
        /// Thread that runs the SQL checks and then the collector; CollectLogs_Canceled aborts it.
        /// </summary>
        private Thread _backgroundWorkerThread;
        /// <summary>
        /// A new collector is created for each start, and its completion handler is removed once it
        /// fires.
        /// </summary>
        private InformationCollectorThreading _collector;
        /// <summary>
        /// Dump type chosen in the process dump section, or null; while null, IncludeMiniDumps
        /// returns false without an error, so no dumps are requested.
        /// </summary>
        private VideoOSDropDownItem _selectedMiniDumpType;
        /// <summary>
        /// Process snapshot taken when the process list was loaded; IncludeMiniDumps maps each
        /// "name (id)" item back to one of these entries by id.
        /// </summary>
        private List<ProcessItem> _allProcesses;
        /// <summary>
        /// Becomes true after the first database load finishes, even when that load failed and was
        /// logged, so later successful tests reuse the list instead of querying again.
        /// </summary>
        private bool _databasesLoaded;
        /// <summary>
        /// Server type of the most recent connection test; the error bar's Reconnect link tests
        /// this same server again.
        /// </summary>
        private SqlConnectionServerType _lastSqltestConnectionManagerType;

        #region Properties linked to SelectionChanged events of VideoOSDropDown controls that are CONTROLLED MANUALLY
        bool _dropDownDatabasesIsEnabled;
        /// <summary>
        /// Within this class these enabled flags change in only a few places: the loaders and the
        /// connection-test callback enable them once lists are ready, while a failed test and
        /// DisableTablesDropDowns turn the database ones off.
        /// </summary>
        public bool DropDownDatabasesIsEnabled
        {
            get { return _dropDownDatabasesIsEnabled; }
            set
            {
                _dropDownDatabasesIsEnabled = value;
                // The property name is passed as a string, so renaming the property without
                // changing this literal silently breaks its binding.
                NotifyPropertyChanged("DropDownDatabasesIsEnabled");
            }
        }

        bool _dropDownSchemesIsEnabled;
        public bool DropDownSchemesIsEnabled
        {
            get { return _dropDownSchemesIsEnabled; }
            set
            {
                _dropDownSchemesIsEnabled = value;
                NotifyPropertyChanged("DropDownSchemesIsEnabled");
            }
        }

        bool _dropDownTablesIsEnabled;
        public bool DropDownTablesIsEnabled
        {
            get { return _dropDownTablesIsEnabled; }
            set
            {
                _dropDownTablesIsEnabled = value;
                NotifyPropertyChanged("DropDownTablesIsEnabled");
            }
        }

        bool _dropDownProcessesIsEnabled;
        public bool DropDownProcessesIsEnabled
        {
            get { return _dropDownProcessesIsEnabled; }
            set
            {
                _dropDownProcessesIsEnabled = value;
                NotifyPropertyChanged("DropDownProcessesIsEnabled");
            }
        }
        #endregion


        #region Properties linked to SelectedItem of VideoOSDropDown controls that are CONTROLLED AUTOMATICALLY
        string _fileLocation;
        /// <summary>
        /// Output folder for the zip; starts as the archive creator's folder after Cleanup and
        /// changes only through the browse dialog or the binding.
        /// </summary>
        public string FileLocation
        {
            get { return _fileLocation; }
            set
            {
                _fileLocation = value;
                NotifyPropertyChanged("FileLocation");
            }
        }

        /// <summary>
        /// Set to true by the constructor; it decides whether IncludeSitesAnalysis registers the
        /// home site, and it also adds "Site analysis" to the no-connection warning text.
        /// </summary>
        public bool CollectSiteAnalysis { get; set; }

        /// <summary>
        /// Starts as OneMonth; IncludeLogs turns it into a start and end date, and only Custom uses
        /// the two dates below.
        /// </summary>
        public LogsPeriod LogsPeriod { get; set; }

        /// <summary>
        /// Used only when LogsPeriod is Custom; the constructor sets it to midnight a calendar
        /// month before today, and AddMonths clamps a day such as the 31st to the last day of a
        /// shorter month.
        /// </summary>
        public DateTime LogsPeriodCustomFrom { get; set; }

        public DateTime LogsPeriodCustomTo { get; set; }

        /// <summary>
        /// Passed to LogCollector as IncludeMinidumpFiles; it is separate from the process dump
        /// section, which creates new dumps of running processes.
        /// </summary>
        public bool IncludeProductMinidumps { get; set; }

        #region EventViewer

        bool _eventViewerAllFiles;
        /// <summary>
        /// Choosing "all" clears the four single flags, so the view shows only one choice; clearing
        /// "all" leaves them off, and IncludeEventViewerLogs then exports nothing unless one is set
        /// again.
        /// </summary>
        public bool EventViewerAllFiles
        {
            get { return _eventViewerAllFiles; }
            set
            {
                _eventViewerAllFiles = value;
                NotifyPropertyChanged("EventViewerAllFiles");
                // The reset runs only on true; setting a single flag afterwards does not clear
                // EventViewerAllFiles, which still selects all four logs on its own.
                if (value)
                {
                    EventViewerApplication = false;
                    EventViewerSecurity = false;
                    EventViewerSetup = false;
                    EventViewerSystem = false;
                }
            }
        }

        bool _eventViewerApplication;
        public bool EventViewerApplication
        {
            get { return _eventViewerApplication; }
            set
            {
                _eventViewerApplication = value;
                NotifyPropertyChanged("EventViewerApplication");
            }
        }

        bool _eventViewerSecurity;
        public bool EventViewerSecurity
        {
            get { return _eventViewerSecurity; }
            set
            {
                _eventViewerSecurity = value;
                NotifyPropertyChanged("EventViewerSecurity");
            }
        }

        bool _eventViewerSetup;
        public bool EventViewerSetup
        {
            get { return _eventViewerSetup; }
            set
            {
                _eventViewerSetup = value;
                NotifyPropertyChanged("EventViewerSetup");
            }
        }

        bool _eventViewerSystem;
        public bool EventViewerSystem
        {
            get { return _eventViewerSystem; }
            set
            {
                _eventViewerSystem = value;
                NotifyPropertyChanged("EventViewerSystem");
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// The window may be null, as on the default collection path, where only the collectors are
        /// configured and no dialog is driven.
        /// </summary>
        public LogAndDiagnosticsCollectLogsViewModel(VideoOSWindowSimple window, MainViewModel mainVM)
        {
            _window = window;
            MainVM = mainVM;
            // Both collections must exist before the DatabaseExport assignment below, whose setter
            // runs DisableTablesDropDowns and clears SelectedTables; IncludeMiniDumps also calls
            // Any on SelectedProcesses.
            this.SelectedProcesses = new ObservableCollection<VideoOSDropDownItem>();
            this.SelectedTables = new ObservableCollection<VideoOSDropDownItem>();

            if (_window != null)
            {
                // The window's buttons and message bars are wired to this view model's commands,
                // so the primary button starts CollectLogs with validation on.
                _window.PrimaryButtonCommand = CollectLogsButtonCommand;
                _window.ErrorMessageBarCloseCommand = ErrorMessageBarCloseCommand;
                _window.ErrorMessageBarLinkCommand = ErrorMessageBarLinkCommand;
                _window.ConfirmationMessageBarCloseCommand = ConfirmationMessageBarCloseCommand;
            }

            // Resets every shared collector and the temp folder before any defaults are read, so
            // FileLocation below takes the folder left after the archive creator's reset.
            Cleanup();

            FileLocation = ZipArchiveCreator.Instance.ZipFileFolder;

            CollectSiteAnalysis = true;
            LogsPeriod = LogsPeriod.OneMonth;
            // The setter does more than store the value: NotIncluded sets IncludeLogServer to
            // false, which hides the LogServer no-connection indicator, and it also empties and
            // disables the database dropdowns.
            DatabaseExport = DatabaseExport.NotIncluded;
            DropDownDatabasesIsEnabled = false;
            DropDownSchemesIsEnabled = false;
            DropDownTablesIsEnabled = false;
            DropDownProcessesIsEnabled = false;
            IncludeLogServerIsEnabled = false;

            SqlTestConnectionIsVisible = false;
            SqlLogServerTestConnectionIsVisible = false;
            LoadingDatabasesSpinnerIsVisible = false;
            LoadingProcessesSpinnerIsVisible = false;

            // Both ends are cut to midnight with Date, so a call at 14:30 gives a From of midnight
            // one month earlier and a To of midnight at the start of today.
            DateTime today = DateTime.Now;
            LogsPeriodCustomFrom = today.AddMonths(-1).Date;
            LogsPeriodCustomTo = today.Date;

            // Built once here; the dump type dropdown binds to it and its items carry the enum
            // descriptions that IncludeMiniDumps parses back.
            MiniDumpTypes = GetMiniDumpOptions();
        }

        #region Lots of properties (nothing really)
        /// <summary>
        /// Checked by ValidateMSCNumber and ValidatePaths, then trimmed and written into the zip
        /// file name.
        /// </summary>
        public string CaseNumber { get; set; }

        DatabaseExport _databaseExport;
        /// <summary>
        /// Every assignment runs the switch below, even when the value is unchanged, so reselecting
        /// a mode starts another connection test.
        /// </summary>
        public DatabaseExport DatabaseExport
        {
            get { return _databaseExport; }
            set
            {
                _databaseExport = value;
                NotifyPropertyChanged("DatabaseExport");

                switch (value)
                {
                    // No export: the LogServer option is cleared and locked, and the table pickers
                    // are emptied.
                    case DatabaseExport.NotIncluded:
                        IncludeLogServer = false;
                        IncludeLogServerIsEnabled = false;
                        DisableTablesDropDowns();
                        break;
                    // Full backup: with a management or event server installed, the main server is
                    // tested without loading tables and the LogServer box is offered unticked when
                    // that server also exists; with only a LogServer installed, the box is forced
                    // on and locked.
                    case DatabaseExport.FullBackup:
                        DisableTablesDropDowns();
                        if (ProductDetails.IsManagementServerInstalled || ProductDetails.IsEventServerInstalled)
                        {
                            if (ProductDetails.IsLogServerInstalled)
                            {
                                IncludeLogServer = false;
                                IncludeLogServerIsEnabled = true;
                            }

                            SqlTestConnection(false, false, SqlConnectionServerType.ManagementServer);
                        }
                        else if (ProductDetails.IsLogServerInstalled)
                        {
                            // Setting IncludeLogServer to true here starts a LogServer connection
                            // test through its own setter.
                            IncludeLogServer = true;
                            IncludeLogServerIsEnabled = false;
                        }
                        break;
                    // Selected tables: the first installed server among management, event and,
                    // otherwise, LogServer is tested with table loading on, so a successful test
                    // fills the databases dropdown.
                    case DatabaseExport.SelectedTables:
                        IncludeLogServer = false;
                        IncludeLogServerIsEnabled = false;
                        if (ProductDetails.IsManagementServerInstalled)
                        {
                            SqlTestConnection(false, true, SqlConnectionServerType.ManagementServer);
                        }
                        else if (ProductDetails.IsEventServerInstalled)
                        {
                            SqlTestConnection(false, true, SqlConnectionServerType.EventServer);
                        }
                        else
                        {
                            SqlTestConnection(false, true, SqlConnectionServerType.LogServer);
                        }
                        break;
                }
            }
        }

        IList<VideoOSDropDownItem> _databaseSelectedItem;
        /// <summary>
        /// Raises change notification only; nothing in this class reads it, the export uses the
        /// remembered names instead.
        /// </summary>
        public IList<VideoOSDropDownItem> DatabaseSelectedItem
        {
            get { return _databaseSelectedItem; }
            set
            {
                _databaseSelectedItem = value;
                NotifyPropertyChanged("DatabaseSelectedItem");
            }
        }

        bool _includeLogServer;
        /// <summary>
        /// Read by IncludeDataBaseBackUp, which requests a LogServer backup only when this is set
        /// and the mode is FullBackup.
        /// </summary>
        public bool IncludeLogServer
        {
            get { return _includeLogServer; }
            set
            {
                _includeLogServer = value;
                NotifyPropertyChanged("IncludeLogServer");

                // Ticking the box tests the LogServer connection at once; unticking only hides its
                // no-connection indicator and leaves the other indicators as they were.
                if (value)
                {
                    SqlTestConnection(false, false, SqlConnectionServerType.LogServer);
                }
                else
                {
                    SqlLogServerNoConnectionIsVisible = false;
                }
            }
        }

        bool _includeLogServerIsEnabled;
        public bool IncludeLogServerIsEnabled
        {
            get { return _includeLogServerIsEnabled; }
            set
            {
                _includeLogServerIsEnabled = value;
                NotifyPropertyChanged("IncludeLogServerIsEnabled");
            }
        }

        bool _sqlTestConnectionIsVisible;
        /// <summary>
        /// Indicators come in two sets, one for the management or event server and one for the
        /// LogServer; SqlTestConnection shows "connecting" and the worker's completion switches to
        /// hidden or no-connection.
        /// </summary>
        public bool SqlTestConnectionIsVisible
        {
            get { return _sqlTestConnectionIsVisible; }
            set
            {
                _sqlTestConnectionIsVisible = value;
                NotifyPropertyChanged("SqlTestConnectionIsVisible");
            }
        }

        bool _sqlLogServerTestConnectionIsVisible;
        public bool SqlLogServerTestConnectionIsVisible
        {
            get { return _sqlLogServerTestConnectionIsVisible; }
            set
            {
                _sqlLogServerTestConnectionIsVisible = value;
                NotifyPropertyChanged("SqlLogServerTestConnectionIsVisible");
            }
        }

        bool _sqlConnectingStatusIsVisible;
        public bool SqlConnectingStatusIsVisible
        {
            get { return _sqlConnectingStatusIsVisible; }
            set
            {
                _sqlConnectingStatusIsVisible = value;
                NotifyPropertyChanged("SqlConnectingStatusIsVisible");
            }
        }

        bool _sqlLogServerConnectingStatusIsVisible;
        public bool SqlLogServerConnectingStatusIsVisible
        {
            get { return _sqlLogServerConnectingStatusIsVisible; }
            set
            {
                _sqlLogServerConnectingStatusIsVisible = value;
                NotifyPropertyChanged("SqlLogServerConnectingStatusIsVisible");
            }
        }

        bool _sqlNoConnectionIsVisible;
        public bool SqlNoConnectionIsVisible
        {
            get { return _sqlNoConnectionIsVisible; }
            set
            {
                _sqlNoConnectionIsVisible = value;
                NotifyPropertyChanged("SqlNoConnectionIsVisible");
            }
        }

        bool _sqlLogServerNoConnectionIsVisible;
        public bool SqlLogServerNoConnectionIsVisible
        {
            get { return _sqlLogServerNoConnectionIsVisible; }
            set
            {
                _sqlLogServerNoConnectionIsVisible = value;
                NotifyPropertyChanged("SqlLogServerNoConnectionIsVisible");
            }
        }

        bool _loadingDatabasesSpinnerIsVisible;
        /// <summary>
        /// Shown while the database list loads on a worker thread and hidden when the load
        /// completes, whether or not it succeeded.
        /// </summary>
        public bool LoadingDatabasesSpinnerIsVisible
        {
            get { return _loadingDatabasesSpinnerIsVisible; }
            set
            {
                _loadingDatabasesSpinnerIsVisible = value;
                NotifyPropertyChanged("LoadingDatabasesSpinnerIsVisible");
            }
        }

        bool _loadingProcessesSpinnerIsVisible;
        public bool LoadingProcessesSpinnerIsVisible
        {
            get { return _loadingProcessesSpinnerIsVisible; }
            set
            {
                _loadingProcessesSpinnerIsVisible = value;
                NotifyPropertyChanged("LoadingProcessesSpinnerIsVisible");
            }
        }

        /// <summary>
        /// Filled once by GetMiniDumpOptions in the constructor.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> MiniDumpTypes { get; set; }

        ObservableCollection<VideoOSDropDownItem> _processesList;
        /// <summary>
        /// Replaced from the process worker thread each time a dump type is picked.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> ProcessesList
        {
            get { return _processesList; }
            set
            {
                _processesList = value;
                NotifyPropertyChanged("ProcessesList");
            }
        }

        ObservableCollection<VideoOSDropDownItem> _selectedProcesses;
        /// <summary>
        /// A null assignment is ignored, which keeps the collection non-null for IncludeMiniDumps
        /// and for the sync run when the dropdown opens.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> SelectedProcesses
        {
            get { return _selectedProcesses; }
            set
            {
                if (value == null) { return; }

                _selectedProcesses = value;
                NotifyPropertyChanged("SelectedProcesses");
            }
        }

        ObservableCollection<VideoOSDropDownItem> _databasesList;
        /// <summary>
        /// Replaced, not edited, so the dropdown rebinds; UpdateViewModelDatabaseCollection and
        /// DisableTablesDropDowns set it.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> DatabasesList
        {
            get { return _databasesList; }
            set
            {
                _databasesList = value;
                NotifyPropertyChanged("DatabasesList");
            }
        }

        ObservableCollection<VideoOSDropDownItem> _schemesList;
        public ObservableCollection<VideoOSDropDownItem> SchemesList
        {
            get { return _schemesList; }
            set
            {
                _schemesList = value;
                NotifyPropertyChanged("SchemesList");
            }
        }

        ObservableCollection<VideoOSDropDownItem> _tablesList;
        /// <summary>
        /// Set to the chosen schema's table items, or null when no schema object matches the
        /// selection.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> TablesList
        {
            get { return _tablesList; }
            set
            {
                _tablesList = value;
                NotifyPropertyChanged("TablesList");
            }
        }

        ObservableCollection<VideoOSDropDownItem> _selectedTables;
        /// <summary>
        /// The table selection changed command replaces it with a copy of the dropdown's selection,
        /// and the pill close command removes entries from it.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> SelectedTables
        {
            get { return _selectedTables; }
            set
            {
                _selectedTables = value;
                NotifyPropertyChanged("SelectedTables");
            }
        }
        ObservableCollection<AdditionalFileItem> _additionalFiles;
        /// <summary>
        /// Stays null until the first file is picked; the clear command and IncludeAdditionalFiles
        /// both allow for null.
        /// </summary>
        public ObservableCollection<AdditionalFileItem> AdditionalFiles
        {
            get { return _additionalFiles; }
            set
            {
                _additionalFiles = value;
                NotifyPropertyChanged("AdditionalFiles");
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Each command is created on first read and cached, so bindings and the constructor's
        /// window wiring all receive the same instance.
        /// </summary>
        RelayCommand<object> _errorMessageBarCloseCommand;
        public RelayCommand<object> ErrorMessageBarCloseCommand
        {
            get
            {
                return _errorMessageBarCloseCommand ?? (_errorMessageBarCloseCommand = new RelayCommand<object>(param =>
                {
                    _window.ShowErrorMessageBar = false;
                }));
            }
        }

        RelayCommand<object> _errorMessageBarLinkCommand;
        public RelayCommand<object> ErrorMessageBarLinkCommand
        {
            get
            {
                return _errorMessageBarLinkCommand ?? (_errorMessageBarLinkCommand = new RelayCommand<object>(param =>
                {
                    OnErrorMessageBarLinkCommand();
                }));
            }
        }

        RelayCommand<object> _confirmationMessageBarCloseCommand;
        public RelayCommand<object> ConfirmationMessageBarCloseCommand
        {
            get
            {
                return _confirmationMessageBarCloseCommand ?? (_confirmationMessageBarCloseCommand = new RelayCommand<object>(param =>
                {
                    _window.ShowConfirmationMessageBar = false;
                }));
            }
        }

        RelayCommand<object> _fileLocationBrowseButtonCommand;
        public RelayCommand<object> FileLocationBrowseButtonCommand
        {
            get
            {
                return _fileLocationBrowseButtonCommand ?? (_fileLocationBrowseButtonCommand = new RelayCommand<object>(param =>
                {
                    OnFileLocationBrowseButtonCommand();
                }));
            }
        }

        RelayCommand<object> _processDumpTypeSelectionChangedCommand;
        public RelayCommand<object> ProcessDumpTypeSelectionChangedCommand
        {
            get
            {
                return _processDumpTypeSelectionChangedCommand ?? (_processDumpTypeSelectionChangedCommand = new RelayCommand<object>(param =>
                {
                    // Any null along the chain passes null, which clears the chosen dump type and
                    // starts no process load.
                    OnProcessDumpTypeSelectionChangedCommand(((param as RoutedEventArgs)?.Source as VideoOSDropDownBase)?.SelectedItem as VideoOSDropDownItem);
                }));
            }
        }

        RelayCommand<object> _processSelectionChangedCommand;
        public RelayCommand<object> ProcessSelectionChangedCommand
        {
            get
            {
                return _processSelectionChangedCommand ?? (_processSelectionChangedCommand = new RelayCommand<object>(param =>
                {
                    // The selection is copied into a new collection, and a null SelectedItems
                    // gives an empty one; the casts here are direct, so the command expects a
                    // RoutedEventArgs whose Source is a VideoOSDropDownMedium.
                    SelectedProcesses = new ObservableCollection<VideoOSDropDownItem>((((VideoOSDropDownMedium)((RoutedEventArgs)param).Source).SelectedItems)?.Cast<VideoOSDropDownItem>() ?? Array.Empty<VideoOSDropDownItem>());
                }));
            }
        }

        RelayCommand<object> _processesDropDownOpenedCommand;
        public RelayCommand<object> ProcessesDropDownOpenedCommand
        {
            get
            {
                return _processesDropDownOpenedCommand ?? (_processesDropDownOpenedCommand = new RelayCommand<object>(param =>
                {
                    // Pill close commands edit SelectedProcesses only, so on opening, the
                    // control's selection is rebuilt from that list to match what the pills show.
                    VideoOSDropDownMedium dropdown = ((VideoOSDropDownMedium)((RoutedEventArgs)param).Source);
                    if (dropdown.SelectedItems != null)
                    {
                        dropdown.SelectedItems.Clear();
                        foreach (VideoOSDropDownItem item in SelectedProcesses)
                        {
                            dropdown.SelectedItems.Add(item);
                        }
                    }
                }));
            }
        }

        RelayCommand<object> _processSelectionPillCloseCommand;
        public RelayCommand<object> ProcessSelectionPillCloseCommand
        {
            get
            {
                return _processSelectionPillCloseCommand ?? (_processSelectionPillCloseCommand = new RelayCommand<object>(param =>
                {
                    // The parameter is an item's Data string, such as "svc (4120)"; when no entry
                    // matches, FirstOrDefault yields null and Remove does nothing.
                    SelectedProcesses.Remove(SelectedProcesses.FirstOrDefault(p => p.Data.Equals(param as string)));
                }));
            }
        }

        RelayCommand<object> _databasesSelectionChangedCommand;
        public RelayCommand<object> DatabasesSelectionChangedCommand
        {
            get
            {
                return _databasesSelectionChangedCommand ?? (_databasesSelectionChangedCommand = new RelayCommand<object>(param =>
                {
                    // Choosing a database records its label and fills the schema list; a null
                    // selection leaves both unchanged.
                    UpdateViewModelSchemeCollection(((param as RoutedEventArgs)?.Source as VideoOSDropDownBase)?.SelectedItem as VideoOSDropDownItem);
                }));
            }
        }

        RelayCommand<object> _schemeSelectionChangedCommand;
        public RelayCommand<object> SchemeSelectionChangedCommand
        {
            get
            {
                return _schemeSelectionChangedCommand ?? (_schemeSelectionChangedCommand = new RelayCommand<object>(param =>
                {
                    // Choosing a schema records its name and fills the table list for the matching
                    // schema item.
                    UpdateViewModelTableCollection(((param as RoutedEventArgs)?.Source as VideoOSDropDownBase)?.SelectedItem as VideoOSDropDownItem);
                }));
            }
        }

        RelayCommand<object> _tableSelectionChangedCommand;
        public RelayCommand<object> TableSelectionChangedCommand
        {
            get
            {
                return _tableSelectionChangedCommand ?? (_tableSelectionChangedCommand = new RelayCommand<object>(param =>
                {
                    // Same copy as for processes, so later pill removals do not change the
                    // control's own selection list.
                    SelectedTables = new ObservableCollection<VideoOSDropDownItem>((((VideoOSDropDownMedium)((RoutedEventArgs)param).Source).SelectedItems)?.Cast<VideoOSDropDownItem>() ?? Array.Empty<VideoOSDropDownItem>());
                }));
            }
        }

        RelayCommand<object> _tableDropDownOpenedCommand;
        public RelayCommand<object> TableDropDownOpenedCommand
        {
            get
            {
                return _tableDropDownOpenedCommand ?? (_tableDropDownOpenedCommand = new RelayCommand<object>(param =>
                {
                    // Reapplies SelectedTables to the control when it opens, so tables removed
                    // through pills appear unselected.
                    VideoOSDropDownMedium dropdown = ((VideoOSDropDownMedium)((RoutedEventArgs)param).Source);
                    if (dropdown.SelectedItems != null)
                    {
                        dropdown.SelectedItems.Clear();
                        foreach (VideoOSDropDownItem item in SelectedTables)
                        {
                            dropdown.SelectedItems.Add(item);
                        }
                    }
                }));
            }
        }

        RelayCommand<object> _tableSelectionPillCloseCommand;
        public RelayCommand<object> TableSelectionPillCloseCommand
        {
            get
            {
                return _tableSelectionPillCloseCommand ?? (_tableSelectionPillCloseCommand = new RelayCommand<object>(param =>
                {
                    // The match is looked up in SelectedTables, which also holds tables of a schema
                    // selected before the current one.
                    SelectedTables.Remove(SelectedTables.FirstOrDefault(p => p.Data.Equals(param as string)));
                }));
            }
        }

        RelayCommand<object> _additionalFilesBrowseButtonCommand;
        public RelayCommand<object> AdditionalFilesBrowseButtonCommand
        {
            get
            {
                return _additionalFilesBrowseButtonCommand ?? (_additionalFilesBrowseButtonCommand = new RelayCommand<object>(
                    param =>
                    {
                        // Files are appended; duplicates by full path are skipped.
                        OnAdditionalFilesCommand();
                    }));
            }
        }

        RelayCommand<object> _additionalFilesClearButtonCommand;
        public RelayCommand<object> AdditionalFilesClearButtonCommand
        {
            get
            {
                return _additionalFilesClearButtonCommand ?? (_additionalFilesClearButtonCommand = new RelayCommand<object>(
                    param =>
                    {
                        // Empties the list in place; the collection object is kept.
                        AdditionalFiles?.Clear();
                    }));
            }
        }

        RelayCommand<object> _collectLogsButtonCommand;
        public RelayCommand<object> CollectLogsButtonCommand
        {
            get
            {
                return _collectLogsButtonCommand ?? (_collectLogsButtonCommand = new RelayCommand<object>(
                    param =>
                    {
                        // Runs the interactive path, so the case number, paths and process dump
                        // choices are validated.
                        CollectLogs();
                    }));
            }
        }

        #endregion

        /// <summary>
        /// One item per MiniDumpType value that has a non-empty description, in the order
        /// Enum.GetValues returns; the description is the item's Data, so two values sharing a
        /// description cannot both be chosen by IncludeMiniDumps.
        /// </summary>
        ObservableCollection<VideoOSDropDownItem> GetMiniDumpOptions()
        {
            ObservableCollection<VideoOSDropDownItem> miniDumpTypes = new ObservableCollection<VideoOSDropDownItem>();
            foreach (MiniDumpType value in Enum.GetValues(typeof(MiniDumpType)).Cast<MiniDumpType>())
            {
                string description = value.GetDescription();
                if (!string.IsNullOrEmpty(description))
                {
                    miniDumpTypes.Add(new VideoOSDropDownItem
                    {
                        Data = description
                    });
                }
            }
            return miniDumpTypes;
        }

        /// <summary>
        /// Refreshes the dump creator's process list and keeps it in _allProcesses; each item reads
        /// "Name (Id)" sorted by name, so a process "svc" with id 4120 becomes "svc (4120)", and
        /// IncludeMiniDumps later parses the id between the parentheses.
        /// </summary>
        ObservableCollection<VideoOSDropDownItem> GetCurrentProcesses()
        {
            ObservableCollection<VideoOSDropDownItem> processes = new ObservableCollection<VideoOSDropDownItem>();

            MinidumpCreator.Instance.GetAllProcesses();
            _allProcesses = MinidumpCreator.Instance.Processes;
            foreach (ProcessItem process in MinidumpCreator.Instance.Processes.OrderBy(x => x.Name))
            {
                processes.Add(new VideoOSDropDownItem
                {
                    Data = $"{process.Name} ({process.Id})"
                });
            }
            return processes;
        }


        /// <summary>
        /// DoWork runs on a pool thread, while the completion handler runs on the thread that
        /// started the worker, here the UI thread, so the bound lists are updated there.
        /// </summary>
        private void GetDatabaseInformationAsync()
        {
            LoadingDatabasesSpinnerIsVisible = true;

            BackgroundWorker workerLoadDatabases = new BackgroundWorker();
            workerLoadDatabases.DoWork += WorkerLoadDatabases_DoWork;
            workerLoadDatabases.RunWorkerCompleted += WorkerLoadDatabases_RunWorkerCompleted;
            workerLoadDatabases.RunWorkerAsync();
        }

        /// <summary>
        /// GetDatabaseInformation catches and logs its own exceptions, so the flag is set even
        /// after a failed load, and later tests reuse the partial list.
        /// </summary>
        private void WorkerLoadDatabases_DoWork(object sender, DoWorkEventArgs e)
        {
            GetDatabaseInformation();
            _databasesLoaded = true;
        }

        private void WorkerLoadDatabases_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork, so the list is complete or partial; the dropdown is enabled
            // either way.
            UpdateViewModelDatabaseCollection();
            LoadingDatabasesSpinnerIsVisible = false;
            DropDownDatabasesIsEnabled = true;
        }

        /// <summary>
        /// Builds one DatabaseItem per server to export from: management and IDP entries when a
        /// management or event server is installed, plus a LogServer entry when that is installed;
        /// each is queried for its tables, which are then grouped into schemas.
        /// </summary>
        private void GetDatabaseInformation()
        {
            try
            {
                databases = new List<DatabaseItem>();

                if (ProductDetails.IsManagementServerInstalled || ProductDetails.IsEventServerInstalled)
                {
                    databases.Add(
                        new DatabaseItem
                        {
                            SqlManager = new SqlManager(SqlConnectionServerType.ManagementServer)
                        });
                    databases.Add(
                        new DatabaseItem
                        {
                            SqlManager = new SqlManager(SqlConnectionServerType.IDP)
                        });
                }
                else
                {
                    if (ProductDetails.IsEventServerInstalled)
                    {
                        databases.Add(
                            new DatabaseItem
                            {
                                SqlManager = new SqlManager(SqlConnectionServerType.EventServer)
                            });
                    }
                }

                if (ProductDetails.IsLogServerInstalled)
                {
                    databases.Add(
                        new DatabaseItem
                        {
                            SqlManager = new SqlManager(SqlConnectionServerType.LogServer)
                        });
                }

                // If a query throws, the loop stops and the catch logs it; entries already done
                // keep their Item, later ones keep a null Item, which
                // UpdateViewModelDatabaseCollection filters out.
                foreach (DatabaseItem database in databases)
                {
                    // The dropdown label is the connection's database name; IncludeDataBaseBackUp
                    // later compares it with each Table's Database value to find selections.
                    database.Item = new VideoOSDropDownItem()
                    {
                        Data = database.SqlManager.SqlConnectionManager.DatabaseName
                    };

                    // Each manager runs the same named script; the rows must list schema, table
                    // name and database in that order for ParseFromSqlDataElement.
                    database.SqlManager.Query = Scripts.GetScriptByName("get_all_tables");
                    SqlDataCollection data = database.SqlManager.ExecuteQuery(true, true);
                    database.AllTables = ParseTableFromSqlData(data, database.SqlManager.SqlConnectionServerType);

                    // Distinct keeps first-seen order, so rows (dbo, A), (audit, B), (dbo, C) give
                    // schema dbo with tables A and C, then audit with B.
                    List<string> allSchemas = database.AllTables.Select(x => x.Schema).Distinct().ToList();
                    database.Schemes = new List<SchemeItem>();
                    foreach (string schema in allSchemas)
                    {
                        SchemeItem scheme = new SchemeItem()
                        {
                            Item = new VideoOSDropDownItem()
                            {
                                Data = schema
                            }
                        };

                        // Each schema gets new item objects, so identical table or schema names in
                        // two databases are still separate items for the identity lookups.
                        scheme.Tables = new List<VideoOSDropDownItem>();
                        List<Table> tables = database.AllTables.Where(x => x.Schema == schema).ToList();
                        foreach (Table table in tables)
                        {
                            scheme.Tables.Add(new VideoOSDropDownItem()
                            {
                                Data = table.Name
                            });
                        }

                        database.Schemes.Add(scheme);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError($"Unable to get Database information\r\nException: {e}");
            }
        }

        /// <summary>
        /// One Table per returned row, in row order; a row that fails to parse throws out to
        /// GetDatabaseInformation's catch.
        /// </summary>
        private List<Table> ParseTableFromSqlData(SqlDataCollection collection, SqlConnectionServerType connectionServerType)
        {
            List<Table> tables = new List<Table>();

            foreach (SqlDataElement element in collection)
            {
                Table table = ParseFromSqlDataElement(element, connectionServerType);
                tables.Add(table);
            }

            return tables;
        }

        private Table ParseFromSqlDataElement(SqlDataElement element, SqlConnectionServerType connectionServerType)
        {
            // Columns are read by position and cast to string, so a non-string value such as a
            // database null throws InvalidCastException.
            string schema = (string)element.ElementAt(0);
            string name = (string)element.ElementAt(1);
            string database = (string)element.ElementAt(2);

            return new Table(name, database, schema, connectionServerType);
        }

        private void UpdateViewModelDatabaseCollection()
        {
            // Items left null by a failed load are skipped, so only fully queried databases are
            // offered.
            DatabasesList = new ObservableCollection<VideoOSDropDownItem>(databases.Where((x) => x.Item != null).Select((x) => x.Item).ToList());
        }

        /// <summary>
        /// Finds the schemas of the chosen database by matching its item object, which works
        /// because DatabasesList holds the same items built in GetDatabaseInformation.
        /// </summary>
        private void UpdateViewModelSchemeCollection(VideoOSDropDownItem selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            // Stored before the lookup, so the name changes even when no DatabaseItem matches.
            _selectedDatabaseName = selectedItem.Data as string;
            List<SchemeItem> currentDatabaseSchemes = databases.Where((x) => x.Item == selectedItem).FirstOrDefault()?.Schemes;
            if (currentDatabaseSchemes != null)
            {
                SchemesList = new ObservableCollection<VideoOSDropDownItem>(currentDatabaseSchemes.Where((x) => x.Item != null).Select((x) => x.Item).ToList());
                DropDownSchemesIsEnabled = SchemesList != null;
            }
        }

        /// <summary>
        /// Searches every database's schemas for the chosen item object; because each schema owns
        /// its own item, a schema named dbo in two databases still resolves to the right one.
        /// </summary>
        private void UpdateViewModelTableCollection(VideoOSDropDownItem selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            _selectedSchemeName = selectedItem.Data as string;

            bool tableFound = false;
            foreach (DatabaseItem database in databases)
            {
                if (database.Schemes != null)
                {
                    foreach (SchemeItem scheme in database.Schemes)
                    {
                        if (scheme.Item != null && scheme.Item == selectedItem)
                        {
                            // The table list is a copy of the schema's item list, but its items
                            // are the shared objects that SelectedTables and the pills refer to.
                            TablesList = new ObservableCollection<VideoOSDropDownItem>(scheme.Tables);
                            tableFound = true;
                        }
                    }
                }
            }

            // With no match the list is set to null, and the tables dropdown's enabled state is
            // left as it was.
            if (tableFound)
            {
                DropDownTablesIsEnabled = true;
            }
            else
            {
                TablesList = null;
            }
        }

        /// <summary>
        /// Cancel or an empty selection leaves FileLocation unchanged; the dialog is disposed by
        /// the using block.
        /// </summary>
        private void OnFileLocationBrowseButtonCommand()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    FileLocation = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Multi-select file picker; a file already in the list by full path is skipped, so picking
        /// the same file twice keeps one entry.
        /// </summary>
        private void OnAdditionalFilesCommand()
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "All Files (*.*)|*.*",
                FilterIndex = 1,
                Multiselect = true
            };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] fileNames = dialog.FileNames;
                foreach (string item in fileNames)
                {
                    FileInfo fileInfo = new FileInfo(item);
                    // Created lazily inside the loop, so the collection stays null until at least
                    // one file has been picked.
                    if (AdditionalFiles == null)
                    {
                        AdditionalFiles = new ObservableCollection<AdditionalFileItem>();
                    }
                    if (!AdditionalFiles.Any(x => x.FullName == fileInfo.FullName))
                    {
                        AdditionalFiles.Add(new AdditionalFileItem
                        {
                            Name = fileInfo.Name,
                            FullName = fileInfo.FullName,
                            FileInfo = fileInfo
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Validates, then configures each collector in a fixed order; a failing step shows the
        /// error bar and returns with the window still open, leaving earlier steps already written
        /// to the singletons, which the next press overwrites.
        /// </summary>
        private void CollectLogs(bool collectDefault = false)
        {
            // The default path skips validation, since it runs without a case number or window
            // input.
            if (!collectDefault)
            {
                ValidateMSCNumber(out var caseNumberErrorMessage);
                if (!string.IsNullOrEmpty(caseNumberErrorMessage))
                {
                    _window.ErrorMessageBarText = caseNumberErrorMessage;
                    _window.ShowErrorMessageBar = true;
                    return;
                }

                ValidatePaths(out var pathsErrorMessage);
                if (!string.IsNullOrEmpty(pathsErrorMessage))
                {
                    _window.ErrorMessageBarText = pathsErrorMessage;
                    _window.ShowErrorMessageBar = true;
                    return;
                }
            }

            // The archive name uses CaseNumber, so it is set only after ValidateMSCNumber has
            // accepted it on the interactive path.
            SetZipFileNameAndLocation();
            IncludeSitesAnalysis();
            IncludeLogs();
            IncludeEventViewerLogs(collectDefault);
            // Process dumps need a type and processes chosen in the dialog, so the default path
            // leaves them out.
            if (!collectDefault)
            {
                IncludeMiniDumps(out var miniDumpsErrorMessage);
                if (!string.IsNullOrEmpty(miniDumpsErrorMessage))
                {
                    _window.ErrorMessageBarText = miniDumpsErrorMessage;
                    _window.ShowErrorMessageBar = true;
                    return;
                }
            }

            // With the constructor's NotIncluded mode, as on the default path, this step never
            // reports an error and only clears the backup flags.
            IncludeDataBaseBackUp(out var databaseErrorMessage);
            if (!string.IsNullOrEmpty(databaseErrorMessage))
            {
                _window.ErrorMessageBarText = databaseErrorMessage;
                _window.ShowErrorMessageBar = true;
                return;
            }

            IncludeAdditionalFiles();
            // Reached only when every step passed; with no window nothing is signalled, and the
            // caller starts collection itself, as CollectDefaultLogs does.
            if (_window != null)
            {
                _window.DialogResult = true;
            }
        }

        /// <summary>
        /// Configures without validation, adding all four event logs, then starts collection
        /// straight away without any dialog result.
        /// </summary>
        public void CollectDefaultLogs()
        {
            CollectLogs(true);
            StartCollectingLogsProcess();
        }

        /// <summary>
        /// Must run after CollectLogs, since it reads DatabaseExport and DatabaseCreator's
        /// LogServer flag; the SQL checks and the collector run on a background thread so message
        /// boxes and progress stay responsive.
        /// </summary>
        public void StartCollectingLogsProcess()
        {
            bool checkSql = this.DatabaseExport != DatabaseExport.NotIncluded;

            MainVM.LoadingPageMessage = "Preparing Files...";
            if (checkSql)
            {
                MainVM.LoadingPageSubMessage = "Checking database connection";
            }

            _collector = new InformationCollectorThreading();
            _collector.OnInformationCollectionCompleted += collector_OnInformationCollectionCompleted;

            // The controller is reset before the cancel handler is attached, and
            // CollectLogs_Canceled detaches that handler again when it runs.
            UIConsoleManagerService.Instance.GetProgressController().Reset();
            UIConsoleManagerService.Instance.GetProgressController().Canceled += CollectLogs_Canceled;

            _backgroundWorkerThread = new Thread(() =>
            {
                // Null means the server was not checked or the user chose to collect anyway; false
                // means the user cancelled; true means it connected.
                bool? managementServerResponse = null;
                bool? logServerResponse = null;
                if (checkSql)
                {
                    bool logServerChecked = false;
                    // Only one main server is checked, in the order management, event, LogServer;
                    // a LogServer checked here is not checked again below.
                    if (ProductDetails.IsManagementServerInstalled)
                    {
                        managementServerResponse = CheckSqlConnectionBeforeCollectLogs(SqlConnectionServerType.ManagementServer);
                    }
                    else if (ProductDetails.IsEventServerInstalled)
                    {
                        managementServerResponse = CheckSqlConnectionBeforeCollectLogs(SqlConnectionServerType.EventServer);

                    }
                    else if (ProductDetails.IsLogServerInstalled)
                    {
                        logServerResponse = CheckSqlConnectionBeforeCollectLogs(SqlConnectionServerType.LogServer);
                        logServerChecked = true;
                    }

                    // The LogServer is checked separately only when its backup was requested by
                    // IncludeDataBaseBackUp.
                    if (DatabaseCreator.Instance.IncludeLogServerBackup && !logServerChecked)
                    {
                        logServerResponse = CheckSqlConnectionBeforeCollectLogs(SqlConnectionServerType.LogServer);
                    }
                }

                // A server left unchecked or skipped drops out of the backup; for example,
                // FullBackup with a failed management connection and "collect anyway" clears
                // IncludeDatabaseBackup and collection goes on without it.
                if (!managementServerResponse.HasValue)
                {
                    DatabaseCreator.Instance.IncludeDatabaseBackup = false;
                }

                if (!logServerResponse.HasValue)
                {
                    DatabaseCreator.Instance.IncludeLogServerBackup = false;
                }

                // A cancel from either dialog stops the run: the progress controller is cancelled
                // on the UI thread, where CollectLogs_Canceled is attached, and the collector
                // never starts.
                if (managementServerResponse == false || logServerResponse == false)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        UIConsoleManagerService.Instance.GetProgressController().Cancel();
                    });
                    return;
                }
                _collector.Run();
            });
            // A background thread does not keep the process alive on exit; the name identifies it
            // in debuggers.
            _backgroundWorkerThread.IsBackground = true;
            _backgroundWorkerThread.Name = "InformationCollection Task";
            _backgroundWorkerThread.Start();
        }

        /// <summary>
        /// Retries the connection until it succeeds or the user decides; "collect anyway" gives
        /// null, and a close or the third button gives false.
        /// </summary>
        private bool? CheckSqlConnectionBeforeCollectLogs(SqlConnectionServerType sqlManagerType)
        {
            SqlManager sqlManager = new SqlManager(sqlManagerType);
            CustomMessageBox.Response response;
            do
            {
                if (sqlManager.TryConnectToDatabase())
                {
                    return true;
                }

                // C#'s definite-assignment rules do not count the assignment made inside the
                // lambda, so a value is needed here; the dialog's answer overwrites it.
                response = CustomMessageBox.Response.Primary;
                // Invoke blocks this background thread until the dialog closes, so the loop waits
                // for the answer.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // With site analysis on, FullBackup and a management server, the text reads
                    // "Site analysis and SQL database information will not be collected due to no
                    // SQL database connection."
                    string informationText = string.Empty;
                    if (CollectSiteAnalysis)
                    {
                        informationText += "Site analysis ";
                    }
                    if (this.DatabaseExport != DatabaseExport.NotIncluded)
                    {
                        if (informationText != string.Empty)
                        {
                            informationText += "and ";
                        }

                        if (sqlManagerType == SqlConnectionServerType.ManagementServer || sqlManagerType == SqlConnectionServerType.EventServer)
                        {
                            informationText += "SQL database information ";
                        }
                        else
                        {
                            informationText += "LogServer database information ";
                        }
                    }
                    informationText += "will not be collected due to no SQL database connection.";

                    CustomMessageBox messageBox = new CustomMessageBox(Application.Current.MainWindow, CustomMessageBox.MessageBoxType.Error, "No SQL database connection", informationText, "Reconnect", "Collect anyway", "Cancel");
                    messageBox.ShowDialog();
                    response = messageBox.MessageResponse;
                });
                // Any response other than Secondary, Close or Auxiliary repeats the connection
                // attempt.
                if (response == CustomMessageBox.Response.Secondary)
                {
                    return null;
                }
            }
            while (response != CustomMessageBox.Response.Close && response != CustomMessageBox.Response.Auxiliary);
            return false;
        }

        /// <summary>
        /// Raised after the result message, before Cleanup resets the collectors.
        /// </summary>
        public event EventHandler OnInfoCollectionCompleted;
        void collector_OnInformationCollectionCompleted(object sender, EventArgs e)
        {
            // Raised on the collection thread; what follows touches the window and bound lists.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() => collector_OnInformationCollectionCompleted(sender, e));
                return;
            }
            // Detached once it fires, since each start attaches its handler to a new collector.
            _collector.OnInformationCollectionCompleted -= collector_OnInformationCollectionCompleted;
            if (_collector.Exception == null)
            {
                // The success message and folder cache update run only when the cancel state is
                // known and is false.
                if (UIConsoleManagerService.Instance.GetIsCancelled().HasValue && !UIConsoleManagerService.Instance.GetIsCancelled().Value)
                {
                    MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Information, "Collection completed", "The collected information can be found in: " + Environment.NewLine + ZipArchiveCreator.Instance.ZipSavePath, "OK");

                    // The cache file holds one path element per output folder already used, and a
                    // folder is added only when its exact text is new.
                    XmlDocument xmlCache = MainViewModel.CreateOutputFolderCacheFile();
                    xmlCache.Load(IOResources.XmlCacheFile);
                    
                    // Compared as exact, case-sensitive text, so the same folder written with a
                    // trailing separator or different case is added again.
                    if(xmlCache.DocumentElement != null && !xmlCache.DocumentElement.ChildNodes.Cast<XmlNode>().Any(path => path.InnerText.Equals(ZipArchiveCreator.Instance.ZipFileFolder)))
                    {
                        XmlNode newPathNode = xmlCache.CreateElement("path");
                        newPathNode.InnerText = ZipArchiveCreator.Instance.ZipFileFolder;
                        xmlCache.DocumentElement?.AppendChild(newPathNode);
                        xmlCache.Save(IOResources.XmlCacheFile);
                    }
                }
            }
            // Failures show the exception message, or an empty text when it has none.
            if (_collector.Exception != null)
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Collection Failed", _collector.Exception?.Message ?? "", "OK");
            }

            OnInfoCollectionCompleted?.Invoke(this, null);

            // Resets the collectors for the next run before the loading page is hidden.
            Cleanup();
            MainVM.IsPageLoadingVisible = false;
        }

        /// <summary>
        /// Detaches itself first, since each start attaches the handler again.
        /// </summary>
        void CollectLogs_Canceled(object sender, EventArgs e)
        {
            UIConsoleManagerService.Instance.GetProgressController().Canceled -= CollectLogs_Canceled;
            UIConsoleManagerService.Instance.SetMessage(string.Empty, -1.0);
            // If Abort throws, the incomplete zip is not removed; the error is logged, and the
            // finally block still hides the loading page and reports the cancellation.
            try
            {
                _backgroundWorkerThread.Abort();
                IOManager.Instance.CleanIncompleteFile(ZipArchiveCreator.Instance.ZipSavePath);
            }
            catch (Exception ex)
            {
                Logger.LogError($"Error aborting background worker. Exception: {ex}");
            }
            finally
            {
                MainVM.IsPageLoadingVisible = false;
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Collection cancelled", "", "OK");
            }
        }

        /// <summary>
        /// Clears the temp folder and resets every shared collector, manager and system data store,
        /// so no setting from one run carries into the next; the constructor and the completion
        /// handler call it.
        /// </summary>
        void Cleanup()
        {
            IOManager.Instance.CleanTempFolder();
            EventViewerExporter.Instance.Reset();
            MinidumpCreator.Instance.Reset();
            DatabaseCreator.Instance.Reset();
            LogCollector.Instance.Reset();
            ZipArchiveCreator.Instance.Reset();
            IOManager.Instance.ResetExtensions();
            FileManager.Instance.Reset();
            TestManager.Instance.Reset();
            GlobalSystemData.Reset();
            DatabaseManager.Instance.Clear();
        }

        #region Verification methods
        /// <summary>
        /// Validates that MSC number input is correct and no banned characters are being used.
        /// </summary>
        /// <param name="errorMessage"></param>
        public void ValidateMSCNumber(out string errorMessage)
        {
            // Lowercasing makes the check case-insensitive: "MSC123456" passes, while "MSC12345"
            // fails with five digits and " MSC123456" fails because nothing here trims the space.
            errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(CaseNumber))
            {
                Regex msc = new Regex(@"^msc([0-9]{6,})$");
                if (!msc.IsMatch(CaseNumber.ToLower()))
                {
                    errorMessage = "Specify the case number in the format \"MSCxxxxxx\"";
                }
            }
            else
            {
                errorMessage = "\"Case number\" is a mandatory field.";
            }
        }

        /// <summary>
        /// Validates file path being used that there are no banned characters in the inputs, all selected output paths are valid paths, and paths are not too long for windows.
        /// </summary>
        /// <param name="errorMessage"></param>
        public void ValidatePaths(out string errorMessage)
        {
            // The file-name check on the case number runs first, the path character check runs
            // only when that passes, and the length check runs last and replaces either message.
            errorMessage = string.Empty;

            if (IOManager.Instance.ContainsInvalidFileNameCharacters(CaseNumber, out List<char> invalidCharactersFileName))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("The \"Case Number\" field contains some invalid characters");
                sb.AppendLine("Invalid Character:");
                foreach (char invalidCharacter in invalidCharactersFileName)
                {
                    sb.AppendLine($"- {invalidCharacter}");
                }
                errorMessage = sb.ToString();
            }
            else if (IOManager.Instance.ContainsInvalidPathCharacters(FileLocation, out List<char> invalidCharactersPath))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("The Selected file path contains some invalid characters");
                sb.AppendLine("Invalid Character:");
                foreach (char invalidCharacter in invalidCharactersPath)
                {
                    sb.AppendLine($"- {invalidCharacter}");
                }
                errorMessage = sb.ToString();
            }

            // A 190-character folder plus one separator plus "MSC123456" gives 200 characters,
            // which is rejected.
            if (Path.Combine(FileLocation, CaseNumber).Length >= 200)
            {
                errorMessage = "Path length exceeds the maximum path length of 200 characters";
            }
        }
        #endregion
        #region Additional methods
        /// <summary>
        /// Writes the output folder, the trimmed case number and a file name built from a resource
        /// format, the machine name and a timestamp.
        /// </summary>
        private void SetZipFileNameAndLocation()
        {
            ZipArchiveCreator.Instance.ZipFileFolder = FileLocation;

            if (!string.IsNullOrEmpty(CaseNumber))
            {
                ZipArchiveCreator.Instance.MSCNumber = CaseNumber.Trim();
                // The pattern renders 14:05:09.1234 as 14.05.09.1234, since Windows file names
                // cannot contain colons; the invariant culture keeps the digits and separators
                // fixed on any locale.
                ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileNameExtended, CaseNumber.Trim(), Environment.MachineName, DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss.ffff", System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                ZipArchiveCreator.Instance.ZipFileName = string.Format(ResourceList.ZipFileName, Environment.MachineName, DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss.ffff", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// When site analysis is off, nothing is added and the store keeps whatever Cleanup left.
        /// </summary>
        public void IncludeSitesAnalysis()
        {
            if (CollectSiteAnalysis)
            {
                GlobalSystemData.Reset();
                GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(Environment.MachineName));
            }
        }

        /// <summary>
        /// Turns the chosen period into dates: presets count back from now, while Custom uses the
        /// picked dates and turns log collection off when the range is impossible.
        /// </summary>
        public void IncludeLogs()
        {
            LogCollector.Instance.IncludeLogs = true;
            // At most one preset flag is true; for Custom all four are false.
            LogCollector.Instance.OneDayCollection = (this.LogsPeriod == LogsPeriod.OneDay);
            LogCollector.Instance.OneWeekCollection = (this.LogsPeriod == LogsPeriod.OneWeek);
            LogCollector.Instance.TwoWeekCollection = (this.LogsPeriod == LogsPeriod.TwoWeeks);
            LogCollector.Instance.OneMonthCollection = (this.LogsPeriod == LogsPeriod.OneMonth);
            LogCollector.Instance.IncludeMinidumpFiles = IncludeProductMinidumps;

            if (this.LogsPeriod == LogsPeriod.Custom)
            {
                LogCollector.Instance.StartDate = LogsPeriodCustomFrom;
                LogCollector.Instance.EndDate = LogsPeriodCustomTo;

                // A From later than To, or in the future, silently turns log collection off; no
                // error message is shown for it.
                if (LogsPeriodCustomFrom > DateTime.Now || LogsPeriodCustomFrom > LogsPeriodCustomTo)
                {
                    LogCollector.Instance.IncludeLogs = false;
                }
            }
            else
            {
                if (this.LogsPeriod == LogsPeriod.OneDay)
                {
                    LogCollector.Instance.StartDate = DateTime.Now.AddDays(-1);
                }
                else if (this.LogsPeriod == LogsPeriod.OneWeek)
                {
                    LogCollector.Instance.StartDate = DateTime.Now.AddDays(-7);
                }
                else if (this.LogsPeriod == LogsPeriod.TwoWeeks)
                {
                    LogCollector.Instance.StartDate = DateTime.Now.AddDays(-14);
                }
                else if (this.LogsPeriod == LogsPeriod.OneMonth)
                {
                    LogCollector.Instance.StartDate = DateTime.Now.AddMonths(-1);
                }
                // Each DateTime.Now is read separately, so the start and end of a preset range can
                // differ from an exact period by a few ticks.
                LogCollector.Instance.EndDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Returns true only when a dump type and at least one process are chosen; CollectLogs acts
        /// on the error message, not on the returned value.
        /// </summary>
        public bool IncludeMiniDumps(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (_selectedMiniDumpType == null)
            {
                return false;
            }

            bool miniDumpSelection = _selectedMiniDumpType != null;
            bool processSelection = SelectedProcesses.Any();
            List<ProcessItem> selectedProcesses = new List<ProcessItem>();
            if (processSelection)
            {
                foreach (VideoOSDropDownItem process in SelectedProcesses)
                {
                    // The id is the text between the parentheses: "svc (4120)" splits into "svc ",
                    // "4120" and "", so index 1 gives 4120; a process missing from the snapshot is
                    // left out.
                    ProcessItem processItem = _allProcesses.FirstOrDefault(x => x.Id == int.Parse((process.Data as string).Split('(', ')')[1]));
                    if (processItem != null)
                    {
                        selectedProcesses.Add(processItem);
                    }
                }
            }

            if (miniDumpSelection && processSelection)
            {
                // The item's Data is the enum description from GetMiniDumpOptions, parsed back
                // into the enum value.
                MiniDumpType selectedMiniDumpType = (_selectedMiniDumpType.Data as string).GetValueFromDescription<MiniDumpType>();
                MinidumpCreator.Instance.MiniDumpType = selectedMiniDumpType;
                // The creator's list is replaced with its own result for the chosen processes.
                MinidumpCreator.Instance.Processes = MinidumpCreator.Instance.GetSelectedProcesses(selectedProcesses);
                MinidumpCreator.Instance.IncludeMinidump = true;
                return true;
            }
            else if (miniDumpSelection && !processSelection)
            {
                // A dump type with no processes selected stops the whole collection through the
                // error bar.
                errorMessage = "No processes have been selected in the \"Process dump\" section";
                return false;
            }
            else if (!miniDumpSelection && processSelection)
            {
                errorMessage = "You need to specify a process dump type in the \"Process dump\" section";
                return false;
            }
            else
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    _window.ErrorMessageBarText = errorMessage;
                    _window.ShowErrorMessageBar = true;
                    return false;
                }
            }

            return false;
        }

        void IncludeEventViewerLogs(bool collectDefault = false)
        {
            // Each log is added when selected individually, when "all" is set, or for a default
            // collection; the include flag below is true whenever any one of these applies. The
            // exporter's list is rebuilt on each Collect, so an earlier press that stopped on an
            // error leaves none of its logs in it.
            EventViewerExporter.Instance.LogsToExport.Clear();
            if (EventViewerAllFiles || EventViewerApplication || collectDefault)
            {
                EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Application);
            }
            if (EventViewerAllFiles || EventViewerSecurity || collectDefault)
            {
                EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Security);
            }
            if (EventViewerAllFiles || EventViewerSetup || collectDefault)
            {
                EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.Setup);
            }
            if (EventViewerAllFiles || EventViewerSystem || collectDefault)
            {
                EventViewerExporter.Instance.LogsToExport.Add(EventViewerLog.System);
            }
            EventViewerExporter.Instance.IncludeEventViewer = EventViewerAllFiles || EventViewerApplication || EventViewerSecurity || EventViewerSetup || EventViewerSystem || collectDefault;
        }

        /// <summary>
        /// For SelectedTables a database, a schema and at least one table are required, otherwise
        /// the flags are left untouched and an error is returned.
        /// </summary>
        void IncludeDataBaseBackUp(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (this.DatabaseExport == DatabaseExport.SelectedTables)
            {
                if (string.IsNullOrEmpty(_selectedDatabaseName) || string.IsNullOrEmpty(_selectedSchemeName) || !SelectedTables.Any())
                {
                    errorMessage = "No database tables selected";
                    return;
                }
            }

            // FullBackup sets the main backup, the LogServer backup needs FullBackup plus the
            // ticked box, and SelectedTables sets only table export.
            DatabaseCreator.Instance.IncludeDatabaseBackup = this.DatabaseExport == DatabaseExport.FullBackup;
            DatabaseCreator.Instance.IncludeLogServerBackup = this.DatabaseExport == DatabaseExport.FullBackup && IncludeLogServer;
            DatabaseCreator.Instance.ExportDatabaseTables = (this.DatabaseExport == DatabaseExport.SelectedTables);


            if (this.DatabaseExport == DatabaseExport.SelectedTables)
            {
                foreach (VideoOSDropDownItem selectedTable in SelectedTables)
                {
                    // Tables are looked up under the current database and schema names, so each
                    // selection is matched by name in that scope.
                    Table table = FindTable(_selectedDatabaseName, _selectedSchemeName, selectedTable.Data as string);

                    DatabaseManager.Instance.UpdateSelected(table, true);
                }
            }
        }

        /// <summary>
        /// Resets the file manager, then queues every listed file; returns true only when at least
        /// one file was queued.
        /// </summary>
        bool IncludeAdditionalFiles()
        {
            VideoOS.Diagnostics.Tools.Core.Managers.FileManager.Instance.Reset();

            if (AdditionalFiles != null)
            {
                foreach (AdditionalFileItem file in AdditionalFiles)
                {
                    VideoOS.Diagnostics.Tools.Core.Managers.FileManager.Instance.AddFile(file.FileInfo);
                }
                return AdditionalFiles.Count > 0;
            }
            else
                return false;
        }

        /// <summary>
        /// Scans the databases in list order and returns the first table matching all three names,
        /// or null.
        /// </summary>
        Table FindTable(string databaseName, string schemeName, string tableName)
        {
            foreach (DatabaseItem database in databases)
            {
                Table table = database.AllTables.FirstOrDefault(x => x.Database == databaseName && x.Schema == schemeName && x.Name == tableName);
                if (table != null)
                {
                    return table;
                }
            }

            return null;
        }

        /// <summary>
        /// Records the server for the Reconnect link, shows that server's "connecting" indicator,
        /// then connects on a worker thread.
        /// </summary>
        private void SqlTestConnection(bool isReconnect, bool loadTables, SqlConnectionServerType sqlManagerType)
        {
            _lastSqltestConnectionManagerType = sqlManagerType;
            
            if (sqlManagerType == SqlConnectionServerType.ManagementServer || sqlManagerType == SqlConnectionServerType.EventServer)
            {
                SqlTestConnectionIsVisible = true;
                SqlConnectingStatusIsVisible = true;
                SqlNoConnectionIsVisible = false;
            }
            else 
            {
                SqlLogServerTestConnectionIsVisible = true;
                SqlLogServerConnectingStatusIsVisible = true;
                SqlLogServerNoConnectionIsVisible = false;
            }

            BackgroundWorker workerSqlConnect = new BackgroundWorker();
            workerSqlConnect.DoWork += WorkerSqlConnect_DoWork;
            workerSqlConnect.RunWorkerCompleted += WorkerSqlConnect_RunWorkerCompleted;
            // The arguments are wrapped in a DoWorkEventArgs, so DoWork has to unwrap two levels
            // to reach them.
            workerSqlConnect.RunWorkerAsync(new DoWorkEventArgs(new SqlTestConnectionArguments()
            { 
                IsReconnect = isReconnect,
                LoadTables = loadTables,
                SqlManagerType = sqlManagerType,
            }));
        }

        private void WorkerSqlConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            // e.Argument is the DoWorkEventArgs passed above, and its Argument is the arguments
            // object.
            SqlTestConnectionArguments arguments = (e.Argument as DoWorkEventArgs).Argument as SqlTestConnectionArguments;

            SqlManager manager = new SqlManager(arguments.SqlManagerType);
            arguments.IsSuccessful = manager.TryConnectToDatabase();

            // The same object is returned with IsSuccessful set, so the completion handler knows
            // which server and options it was testing.
            e.Result = arguments;
        }

        private void WorkerSqlConnect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread that started the worker; it hides the main loading page
            // whatever the outcome.
            MainVM.IsPageLoadingVisible = false;

            SqlTestConnectionArguments arguments = e.Result as SqlTestConnectionArguments;
            if (arguments.IsSuccessful)
            {
                if (arguments.SqlManagerType == SqlConnectionServerType.ManagementServer || arguments.SqlManagerType == SqlConnectionServerType.EventServer)
                {
                    SqlTestConnectionIsVisible = false;
                }
                else
                { 
                    SqlLogServerTestConnectionIsVisible = false;
                }
                // Success clears the error bar and its link, and a reconnect also shows the
                // confirmation bar.
                _window.ErrorMessageBarLinkText = "";
                _window.ShowErrorMessageBar = false;
                if (arguments.IsReconnect)
                {
                    _window.ConfirmationMessageBarText = "Successfully connected to SQL database.";
                    _window.ShowConfirmationMessageBar = true;
                }

                // Tables are queried only once: after the first load, later successful tests just
                // re-enable and refill the databases dropdown.
                if (arguments.LoadTables)
                {
                    if (_databasesLoaded)
                    {
                        DropDownDatabasesIsEnabled = true;
                        UpdateViewModelDatabaseCollection();
                    }
                    else
                    {
                        GetDatabaseInformationAsync();
                    }
                }
            }
            else
            {
                // Failure shows that server's no-connection indicator and an error bar with a
                // Reconnect link, which calls OnErrorMessageBarLinkCommand.
                if (arguments.SqlManagerType == SqlConnectionServerType.ManagementServer || arguments.SqlManagerType == SqlConnectionServerType.EventServer)
                {
                    SqlTestConnectionIsVisible = true;
                    SqlConnectingStatusIsVisible = false;
                    SqlNoConnectionIsVisible = true;
                    _window.ErrorMessageBarText = "No SQL database connection - SQL data cannot be collected.";
                }
                else
                {
                    SqlLogServerTestConnectionIsVisible = true;
                    SqlLogServerConnectingStatusIsVisible = false;
                    SqlLogServerNoConnectionIsVisible = true;
                    _window.ErrorMessageBarText = "No LogServer database connection - SQL data cannot be collected.";
                }
                _window.ErrorMessageBarLinkText = "Reconnect";
                _window.ShowErrorMessageBar = true;

                // The dropdown is disabled only for tests that were meant to load tables.
                if (arguments.LoadTables)
                {
                    DropDownDatabasesIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Retests the last server; tables are loaded only when the export mode is still
        /// SelectedTables at the time of the click.
        /// </summary>
        private void OnErrorMessageBarLinkCommand()
        {
            SqlTestConnection(true, this.DatabaseExport == DatabaseExport.SelectedTables, _lastSqltestConnectionManagerType);
        }

        /// <summary>
        /// Each non-null choice reloads the process list in the background; a null choice clears
        /// the type and leaves the list as it was.
        /// </summary>
        void OnProcessDumpTypeSelectionChangedCommand(VideoOSDropDownItem selectedItem)
        {
            _selectedMiniDumpType = selectedItem;
            if (_selectedMiniDumpType != null)
            {
                LoadingProcessesSpinnerIsVisible = true;
                BackgroundWorker workerLoadProcesses = new BackgroundWorker();
                workerLoadProcesses.DoWork += WorkerLoadProcesses_DoWork;
                workerLoadProcesses.RunWorkerCompleted += WorkerLoadProcesses_RunWorkerCompleted;
                workerLoadProcesses.RunWorkerAsync();
            }
        }

        private void WorkerLoadProcesses_DoWork(object sender, DoWorkEventArgs e)
        {
            // The list is assigned on the worker thread, so its change notification is raised from
            // that thread.
            ProcessesList = GetCurrentProcesses();
        }

        private void WorkerLoadProcesses_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once the list is set, enabling the processes dropdown.
            LoadingProcessesSpinnerIsVisible = false;
            DropDownProcessesIsEnabled = true;
        }

        /// <summary>
        /// Empties the database and schema lists and the selected tables, and disables all three
        /// dropdowns; TablesList and the remembered database and schema names are left as they
        /// were.
        /// </summary>
        private void DisableTablesDropDowns()
        {
            DatabasesList = new ObservableCollection<VideoOSDropDownItem>();
            SchemesList = new ObservableCollection<VideoOSDropDownItem>();
            DropDownDatabasesIsEnabled = false;
            DropDownSchemesIsEnabled = false;
            DropDownTablesIsEnabled = false;
            SelectedTables.Clear();
        }
        #endregion
    }
}

/*
 * Drives a tab that either browses saved .mddm reports of debug messages or captures live debug
 * output from running processes whose name contains "proxysrv". Saved reports are listed from the
 * VideoOS folder under common application data. Opening one deserializes it on a BackgroundWorker,
 * and the completion handler then publishes the events through a ListCollectionView whose Filter
 * combines message text, selected process names and a timestamp range. Live capture first maps
 * proxy process IDs to display names on a worker, then subscribes to DebugOutputCollector and
 * appends each message from a mapped process on the dispatcher thread. The shared worker field,
 * IsInLiveMode and LogsNotSaved tie these paths together, and LeaveLiveMonitor offers to save
 * unsaved messages before returning to the report list or closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Platform.UI.Controls;

using VideoOS.Diagnostics.Tools.Core.Assembly;
using VideoOS.Diagnostics.Tools.Core.Managers;
using IOManager = VideoOS.Diagnostics.Tools.Core.Managers.IOManager;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    /// <summary>
    /// Which page is visible is held in MainVM.DebugMonitorLoadedPage. This view model only
    /// switches that value between the existing-logs, default, product-not-found, open-log and
    /// debug-mode pages.
    /// </summary>
    public class DebugMonitorViewModel : ViewModelBase, ITabViewModel
    {
        /// <summary>
        /// Height of the selected-process pill area when collapsed. IsProxyShowMorePillsChecked
        /// switches between this and the maximum below.
        /// </summary>
        private const double ProxyPillsScrollViewerDefaultHeight = 32.0;
        private const double ProxyPillsScrollViewerMaxHeight = 96.0;

        /// <summary>
        /// Folder scanned for .mddm reports. File names from the report list are combined with it
        /// when a report is opened or deleted.
        /// </summary>
        private string _diagnosticsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\VideoOS";
        /// <summary>
        /// Shared by the report-loading worker and the live-mode process-scan worker.
        /// OnWorkCompleted compares its sender with this field, so only the most recently started
        /// worker can begin a capture.
        /// </summary>
        private BackgroundWorker worker;

        private string _messageTextFilter;

        private ICollectionView debugEventsView;

        private bool _IsEventsListEmpty = true;

        private ObservableCollection<VideoOSDropDownItem> _loadedProxyItemsCollection;
        /// <summary>
        /// Maps process ID to display name. It is filled on a worker thread by
        /// GetAllAvailableProxyServers and read on the dispatcher thread by
        /// OnDebugOutputStringReceived, which ignores any ID that is missing from it.
        /// </summary>
        private Dictionary<int, string> availableProcesses;

        /// <summary>
        /// Computed on the report-loading worker and applied to FromFilterDate and ToFilterDate
        /// only in the completion handler.
        /// </summary>
        private DateTime minFilterDate;
        private DateTime maxFilterDate;
        /// <summary>
        /// Created on the first change to MessageTextFilter and reused for every later change.
        /// </summary>
        private DeferredAction _deferredAction;

        /// <summary>
        /// MainVM must be assigned first, because InitializeDefaultPage writes
        /// MainVM.DebugMonitorLoadedPage.
        /// </summary>
        public DebugMonitorViewModel(MainViewModel mainViewModel)
        {
            MainVM = mainViewModel;

            InitializeDefaultPage();
            InitializeOpenLogDialog();

            // Both start empty. ProxyTypeItems is replaced once a report has finished loading.
            ProxyTypeItems = new ObservableCollection<VideoOSDropDownItem>();

            SelectedProxyTypes = new ObservableCollection<VideoOSDropDownItem>();
        }

        #region Properties

        public Collection<VideoOSTableColumnBase> DebugEventsViewColumns { get; set; }

        public Collection<VideoOSTableColumnBase> LogFileItemsColumns { get; set; }
        public ObservableCollection<LogFileItem> LogFileItems { get; set; }
        public MainViewModel MainVM { get; set; }

        public string Header
        {
            get { return "Monitor Debugging"; }
        }
        private ObservableCollection<DebugOutput> _debugEvents;
        public ObservableCollection<DebugOutput> DebugEvents
        {
            get { return _debugEvents; }
            set
            {
                if (_debugEvents != value)
                {
                    _debugEvents = value;
                    NotifyPropertyChanged("DebugEvents");
                }
            }
        }

        private ObservableCollection<VideoOSDropDownItem> _proxyTypesDropDownItems;
        public ObservableCollection<VideoOSDropDownItem> ProxyTypeItems
        {
            get { return _proxyTypesDropDownItems; }
            set
            {
                if (_proxyTypesDropDownItems != value)
                {
                    _proxyTypesDropDownItems = value;
                    NotifyPropertyChanged("ProxyTypeItems");
                }
            }
        }

        private ObservableCollection<VideoOSDropDownItem> _selectedProxyTypes;
        /// <summary>
        /// This setter has no equality check, so every assignment raises a change notification. The
        /// proxy commands rely on this by assigning a new collection to push a changed selection to
        /// the bindings.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> SelectedProxyTypes
        {
            get { return _selectedProxyTypes; }
            set
            {
                _selectedProxyTypes = value;
                NotifyPropertyChanged("SelectedProxyTypes");
            }
        }

        private string _LogFileName;
        public string LogFileName
        {
            get { return _LogFileName; }
            set
            {
                if (_LogFileName != value)
                {
                    _LogFileName = value;
                    NotifyPropertyChanged("LogFileName");
                }
            }
        }

        private string _SearchText;
        /// <summary>
        /// The setter always notifies and forwards to OnSearchTextChanged, even when the value is
        /// unchanged, so setting the same text twice reaches the toggle there.
        /// </summary>
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                _SearchText = value;
                NotifyPropertyChanged("SearchText");
                OnSearchTextChanged(value);
            }
        }
        #endregion

        #region RelayCommands
        private RelayCommand<object> _buttonBackToLogFilesListCommand;
        public RelayCommand<object> ButtonBackToLogFilesListCommand
        {
            get
            {
                return _buttonBackToLogFilesListCommand ?? (_buttonBackToLogFilesListCommand = new RelayCommand<object>((param) =>
                {
                    LoadPageLogFilesList();
                }));
            }
        }

        private RelayCommand<object> _openUnderlinedCommand;
        public RelayCommand<object> OpenUnderlinedCommand
        {
            get
            {
                return _openUnderlinedCommand ?? (_openUnderlinedCommand = new RelayCommand<object>((param) =>
                {
                    // The parameter's text is treated as a report file name and resolved against
                    // _diagnosticsPath in Worker_DoWork.
                    LoadPageOpenLogFile(param.ToString());
                }));
            }
        }

        private RelayCommand<object> _proxyFilterChangedCommand;
        public RelayCommand<object> ProxyFilterChangedCommand
        {
            get
            {
                return _proxyFilterChangedCommand ?? (_proxyFilterChangedCommand = new RelayCommand<object>((param) =>
                {
                    // The parameter must be RoutedEventArgs whose Source is the drop-down; any
                    // other argument makes the cast throw.
                    var dropDown = (VideoOSDropDownMedium)((RoutedEventArgs)param).Source;
                    // A null SelectedItems counts as an empty selection. A new collection is built
                    // so that bindings see the change.
                    SelectedProxyTypes = new ObservableCollection<VideoOSDropDownItem>(dropDown.SelectedItems?.Cast<VideoOSDropDownItem>() ?? Array.Empty<VideoOSDropDownItem>());

                    IsAnySelectedProxy = SelectedProxyTypes.Any();

                    DebugEventsView.Refresh();
                }));
            }
        }

        private RelayCommand<object> _proxyDropDownOpenedCommand;

        public RelayCommand<object> ProxyDropDownOpenedCommand
        {
            get
            {
                return _proxyDropDownOpenedCommand ?? (_proxyDropDownOpenedCommand = new RelayCommand<object>((param) =>
                {
                    // When the drop-down opens, its selection is rebuilt from SelectedProxyTypes.
                    // This way pills removed through ProxyFilterPillCloseCommand no longer appear
                    // selected.
                    var proxyDropDown = (VideoOSDropDownMedium)((RoutedEventArgs)param).Source;

                    if (proxyDropDown.SelectedItems != null)
                    {
                        proxyDropDown.SelectedItems.Clear();
                        foreach (VideoOSDropDownItem type in SelectedProxyTypes)
                        {
                            proxyDropDown.SelectedItems.Add(type);
                        }
                    }
                }));
            }
        }
        private RelayCommand<object> _proxyFilterPillCloseCommand;
        public RelayCommand<object> ProxyFilterPillCloseCommand
        {
            get
            {
                return _proxyFilterPillCloseCommand ?? (_proxyFilterPillCloseCommand = new RelayCommand<object>((param) =>
                {
                    // Removes the first item whose Data equals the pill's text. If nothing
                    // matches, FirstOrDefault yields null and Remove returns false, leaving the
                    // selection as it was.
                    SelectedProxyTypes.Remove(SelectedProxyTypes.FirstOrDefault(p => p.Data.Equals(param as string)));
                    // Rewrapping the same items in a new collection makes the setter notify, so
                    // the pill list rebinds.
                    SelectedProxyTypes = new ObservableCollection<VideoOSDropDownItem>(SelectedProxyTypes);
                    IsAnySelectedProxy = SelectedProxyTypes.Any();

                    DebugEventsView.Refresh();
                }));
            }
        }


        private RelayCommand<object> _openDebugModeCommand;
        public RelayCommand<object> OpenDebugModeCommand
        {
            get
            {
                return _openDebugModeCommand ?? (_openDebugModeCommand = new RelayCommand<object>((param) =>
                {
                    OnOpenDebugModeCommand();
                }));
            }
        }

        private RelayCommand<object> _startDetectingCommand;
        public RelayCommand<object> StartDetectingCommand
        {
            get
            {
                return _startDetectingCommand ?? (_startDetectingCommand = new RelayCommand<object>((param) =>
                {
                    OnStartDetectingCommand();
                }));
            }
        }

        private RelayCommand<object> _clearMessagesCommand;
        public RelayCommand<object> ClearMessagesCommand
        {
            get
            {
                return _clearMessagesCommand ?? (_clearMessagesCommand = new RelayCommand<object>((param) =>
                {
                    ClearEventsList();
                }));
            }
        }

        private RelayCommand<object> saveDebugMessages;
        public RelayCommand<object> SaveDebugMessages
        {
            get
            {
                return saveDebugMessages ?? (saveDebugMessages = new RelayCommand<object>((param) =>
                {
                    // The success flag that StopAndSaveDebugMessages returns is discarded here;
                    // LeaveLiveMonitor is the caller that uses it.
                    StopAndSaveDebugMessages();
                }));
            }
        }

        private RelayCommand<object> _DeleteLogFileCommand;
        public RelayCommand<object> DeleteLogFileCommand
        {
            get
            {
                return _DeleteLogFileCommand ?? (_DeleteLogFileCommand = new RelayCommand<object>((param) =>
                {
                    // A parameter that is not a LogFileItem arrives as null.
                    OnDeleteLogFileCommand(param as LogFileItem);
                }));
            }
        }

        private bool _IsDebugLogsAvailable;
        public bool IsDebugLogsAvailable
        {
            get{ return _IsDebugLogsAvailable; }
            set
            {
                if (_IsDebugLogsAvailable != value)
                {
                    _IsDebugLogsAvailable = value;
                    NotifyPropertyChanged("IsDebugLogsAvailable");
                }
            }
        }

        private RelayCommand<object> _OpenLogFileButtonCommand;
        public RelayCommand<object> OpenLogFileButtonCommand
        {
            get
            {
                return _OpenLogFileButtonCommand ?? (_OpenLogFileButtonCommand = new RelayCommand<object>((param) =>
                {
                    OpenLogFileDialog();
                }));
            }
        }
        #endregion

        public string MessageTextFilter
        {
            get { return _messageTextFilter; }
            set
            {
                if (_messageTextFilter != value)
                {
                    _messageTextFilter = value;
                    NotifyPropertyChanged("MessageTextFilter");

                    // The view refresh is not run immediately. It goes through a deferred action
                    // with a 500 ms delay, so typing several characters does not refilter the
                    // events after each keystroke.
                    if (_deferredAction == null)
                    {
                        _deferredAction = DeferredAction.Create(RefreshDebugEventsCollection);
                    }

                    _deferredAction.Defer((TimeSpan.FromMilliseconds(500)));
                }
            }
        }


        private void RefreshDebugEventsCollection()
        {
            DebugEventsView.Refresh();
        }

        
        #region Proxy drop down
        private bool _isAnySelectedProxy;
        public bool IsAnySelectedProxy
        {
            get
            {
                return _isAnySelectedProxy;
            }
            set
            {
                if (_isAnySelectedProxy != value)
                {
                    _isAnySelectedProxy = value;
                    NotifyPropertyChanged("IsAnySelectedProxy");
                }
            }
        }

        private bool _isProxyShowMorePillsChecked;
        public bool IsProxyShowMorePillsChecked
        {
            get
            {
                return _isProxyShowMorePillsChecked;
            }
            set
            {
                if (_isProxyShowMorePillsChecked != value)
                {
                    // Only a real change resizes the pill area. True gives 96 units with an
                    // automatic scroll bar, false gives 32 with the scroll bar hidden.
                    _isProxyShowMorePillsChecked = value;

                    if (value)
                    {
                        // Show more pills
                        ProxyPillsScrollViewerHeight = ProxyPillsScrollViewerMaxHeight;
                        ProxyPillsScrollBarVisibility = ScrollBarVisibility.Auto;

                        return;
                    }

                    // Show less pills
                    ProxyPillsScrollViewerHeight = ProxyPillsScrollViewerDefaultHeight;
                    ProxyPillsScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
            }
        }

        private double _proxyPillsScrollViewerHeight;
        public double ProxyPillsScrollViewerHeight
        {
            get
            {
                return _proxyPillsScrollViewerHeight;
            }

            set
            {
                if (_proxyPillsScrollViewerHeight != value)
                {
                    _proxyPillsScrollViewerHeight = value;
                    NotifyPropertyChanged("ProxyPillsScrollViewerHeight");
                }
            }
        }

        private ScrollBarVisibility _proxyPillsScrollBarVisibility;
        public ScrollBarVisibility ProxyPillsScrollBarVisibility
        {
            get
            {
                return _proxyPillsScrollBarVisibility;
            }
            set
            {
                _proxyPillsScrollBarVisibility = value;
                NotifyPropertyChanged("ProxyPillsScrollBarVisibility");
            }
        }
        #endregion

        #region Live mode properties
        private bool _isInLiveMode;
        public bool IsInLiveMode
        {
            get
            {
                return _isInLiveMode;
            }

            set
            {
                if (_isInLiveMode != value)
                {
                    _isInLiveMode = value;
                    NotifyPropertyChanged("IsInLiveMode");
                }
            }
        }

        /// <summary>
        /// No equality check, so every assignment notifies.
        /// </summary>
        public bool IsEventsListEmpty
        {
            get { return _IsEventsListEmpty; }
            set
            {
                _IsEventsListEmpty = value;
                NotifyPropertyChanged("IsEventsListEmpty");
            }
        }

        /// <summary>
        /// Set by each captured message and cleared by a successful save or by ClearEventsList.
        /// While it is true, LeaveLiveMonitor prompts before leaving.
        /// </summary>
        private bool _LogsNotSaved;
        public bool LogsNotSaved
        {
            get { return _LogsNotSaved; }
            set
            {
                if (_LogsNotSaved != value)
                {
                    _LogsNotSaved = value;
                    NotifyPropertyChanged("LogsNotSaved");
                }
            }
        }

        public string LiveModeEmptyGridToolTipMessage
        {
            get { return ResourceList.LiveModeEmptyGridToolTipMessage; }
        }
        #endregion

        public ICollectionView DebugEventsView
        {
            get { return debugEventsView; }
            set
            {
                if (debugEventsView != value)
                {
                    debugEventsView = value;
                    NotifyPropertyChanged("DebugEventsView");
                }
            }
        }

        private DateTime fromFilterDate;
        public DateTime FromFilterDate
        {
            get
            {
                return fromFilterDate;
            }
            set
            {
                // The value is stored whatever ValidateFilterDates returns. With From later than
                // To, Filter passes no event.
                if (fromFilterDate == value)
                {
                    return;
                }

                fromFilterDate = value;
                ValidateFilterDates(value, ToFilterDate, out _);
                NotifyPropertyChanged("FromFilterDate");
                // The refresh is skipped while the view is null, as happens when the completion
                // handler sets the dates before it creates the view.
                DebugEventsView?.Refresh();
            }
        }

        /// <summary>
        /// Null means no upper bound: Filter's `!ToFilterDate.HasValue` branch then accepts any
        /// timestamp that is at or after From.
        /// </summary>
        private DateTime? toFilterDate;
        public DateTime? ToFilterDate
        {
            get
            {
                return toFilterDate;
            }
            set
            {
                if (toFilterDate == value)
                {
                    return;
                }

                toFilterDate = value;
                ValidateFilterDates(FromFilterDate, value, out _);
                NotifyPropertyChanged("ToFilterDate");
                DebugEventsView?.Refresh();
            }
        }

        private VideoOSTableColumnBase _debugReportsSortColumn = null;
        public VideoOSTableColumnBase DebugReportsSortColumn
        {
            get { return _debugReportsSortColumn; }
            set
            {
                _debugReportsSortColumn = value;
                NotifyPropertyChanged("DebugReportsSortColumn");
            }
        }

        

        #region Methods
        private void InitializeDefaultPage()
        {
            InitializeTables();

            // Without a recording server, the report list is not rebuilt and only the
            // product-not-found page is shown.
            if(ProductDetails.IsRecordingServerInstalled)
            {
                LogFileItems = new ObservableCollection<LogFileItem>();

                CollectLogFiles();

                // An existing-logs page needs at least one .mddm file, as found by CollectLogFiles
                // above.
                MainVM.DebugMonitorLoadedPage = IsDebugLogsAvailable ? DebugMonitorPage.DebugMonitorExistingLogs : DebugMonitorPage.DebugMonitorDefault;
            }
            else
            {
                MainVM.DebugMonitorLoadedPage = DebugMonitorPage.DebugMonitorProductNotFound;
            }
        }
        private void InitializeTables()
        {
            DebugEventsViewColumns = new ObservableCollection<VideoOSTableColumnBase>
            {
                new VideoOSTableTimestampColumn {Header = "Timestamp", ItemTimestampPropertyName = "Timestamp", Format = "dd/MM/yyyy hh:mm:ss tt", IsSortable = true, Width = 180 },
                new VideoOSTableTextColumn {Header = "Process", ItemTextPropertyName = "ProcessName", IsSortable = true, Width = 190},
                new VideoOSTableTextColumn {Header = "ID", ItemTextPropertyName = "ProcessID", CanUserResize = true, IsSortable = true, Width = 50},
                new VideoOSTableTemplateColumn {Header = "Message", CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("ExpanderWithSearchCellTemplate"), IsSortable = false, CanUserResize = true, Width = new DataGridLength(1, DataGridLengthUnitType.Star)}
            };

            LogFileItemsColumns = new ObservableCollection<VideoOSTableColumnBase>
            {
                new VideoOSTableTemplateColumn {Header = "DIAGNOSTIC REPORTS", ItemDataPropertyName = "Name", CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("UnderlineTableCellDataTemplate"), IsSortable = false, Width = 450},
                new VideoOSTableTimestampColumn {Header = "DATE", ItemTimestampPropertyName = "DateTime", Format = "dd/MM/yyyy HH:mm:ss", IsSortable = true, Width = new DataGridLength(1, DataGridLengthUnitType.Star)},
                new VideoOSTableTemplateColumn {ItemDataPropertyName = "RowButtons", CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("RowButtonsCellTemplate"), IsSortable = false}
            };

            // Index 1 is the DATE column, so the report list is sorted by date by default.
            DebugReportsSortColumn = LogFileItemsColumns.ToList()[1];
        }

        private void CollectLogFiles()
        {
            // Both are reset before the scan, so a missing folder or a folder without reports
            // leaves IsDebugLogsAvailable false.
            LogFileItems.Clear();
            IsDebugLogsAvailable = false;

            if (IOManager.Instance.VerifyDirectoryExists(_diagnosticsPath, false))
            {
                // Only the folder itself is scanned, not its subfolders. EndsWith is
                // case-sensitive, so a name ending in ".MDDM" is not listed.
                string[] fileEntries = Directory.GetFiles(_diagnosticsPath);
                foreach (string fileName in fileEntries)
                {
                    if (fileName.EndsWith(".mddm"))
                    {
                        // Each row gets its own delete button bound to DeleteLogFileCommand. The
                        // date shown is the file's last write time.
                        LogFileItems.Add(new LogFileItem { Name = Path.GetFileName(fileName), DateTime = File.GetLastWriteTime(fileName), RowButtons = new ObservableCollection<Button> { new VideoOSDataGridRowButtonDelete { Command = DeleteLogFileCommand} } });
                    }
                }

                if (LogFileItems.Count > 0)
                    IsDebugLogsAvailable = true;
            }
            else
            {
                IsDebugLogsAvailable = false;
            }
        }

        private void LoadPageOpenLogFile(string fileName)
        {
            // Overwrites the shared worker field. A live-mode scan still running then fails the
            // sender check in OnWorkCompleted and starts no capture.
            worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            worker.RunWorkerAsync(fileName);
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The old data is cleared before reading. Setting SearchText to "" also passes through
            // OnSearchTextChanged.
            DebugEvents = null;
            DebugEventsView = null;
            SearchText = "";

            string fileName = e.Argument as string;
            // Path.Combine returns fileName unchanged when it is rooted, so both plain names from
            // the list and full paths from OpenLogFileDialog work.
            try
            {
                // Read debug messages from a serialized .mddm file located on the disk
                DebugEvents = XmlHelper.Deserialize<ObservableCollection<DebugOutput>>(Path.Combine(_diagnosticsPath, fileName));

                // Find minimum and maximum date for the filtering
                minFilterDate = DebugEvents.Min(t => t.Timestamp);
                // An empty report makes Min above throw InvalidOperationException, which the catch
                // turns into an error message. The added second keeps the latest event inside the
                // `<=` test: a last event at 10:00:05.300 gives an upper bound of 10:00:06.300.
                maxFilterDate = DebugEvents.Max(t => t.Timestamp).AddSeconds(1);

                // Keeps one event per process ID and uses its process name. Two IDs sharing a name
                // give two drop-down items with the same Data, and both select the same events,
                // because Filter compares names.
                List<DebugOutput> proxyDebugOutput = DebugEvents.ToList().GroupBy(p => p.ProcessID).Select(g => g.First()).ToList();
                _loadedProxyItemsCollection = new ObservableCollection<VideoOSDropDownItem>();
                foreach (DebugOutput item in proxyDebugOutput)
                {
                    _loadedProxyItemsCollection.Add(new VideoOSDropDownItem { Data = item.ProcessName });
                }

                LogFileName = Path.GetFileName(fileName);
            }
            catch (Exception ex)
            {
                // An exception becomes the Result string instead of propagating, so e.Error stays
                // null. The completion handler then shows the message on the UI thread.
                e.Result = ex.Message;
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                if(e.Result != null)
                {
                    MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Error", e.Result as string, "OK");
                }
                else
                {
                    // Only a load without an error message reaches this branch and replaces the
                    // drop-down items and page.
                    ProxyTypeItems = _loadedProxyItemsCollection;

                    InitializeOpenLogDialog();
                    MainVM.DebugMonitorLoadedPage = DebugMonitorPage.DebugMonitorOpenLog;

                    // The dates are set before the view exists, so their setters do not refresh.
                    // The view created next reads them through Filter.
                    FromFilterDate = minFilterDate;
                    ToFilterDate = maxFilterDate;

                    DebugEventsView = new ListCollectionView(DebugEvents);
                    if (DebugEventsView.Filter == null)
                    {
                        DebugEventsView.Filter = new Predicate<object>(Filter);
                    }
                }
            }
            // The handlers are detached and the worker disposed whether the load succeeded or
            // failed.
            worker.DoWork -= Worker_DoWork;
            worker.RunWorkerCompleted -= Worker_RunWorkerCompleted;
            worker.Dispose();
            worker = null;
        }

        private void LoadPageLogFilesList()
        {
            // LeaveLiveMonitor returns false when the user cancels or a save fails, and the
            // current page then stays.
            if (LeaveLiveMonitor())
            {
                InitializeDefaultPage();
            }
        }

        private void OnSearchTextChanged(string searchText)
        {
            // Setting the text that is already the filter clears the filter; any other text
            // becomes the filter. For example, with the filter "err", SearchText "err" gives ""
            // and SearchText "warn" gives "warn".
            MessageTextFilter = MessageTextFilter != null && MessageTextFilter.Equals(searchText) ? string.Empty : searchText;
        }

        /// <summary>
        /// An item passes only if three conditions all hold. Its message must contain the filter
        /// text, compared ordinally and ignoring case. Its process name must be among the selected
        /// items, or nothing is selected. Its timestamp must lie between From and To, both
        /// inclusive. For example, the filter "err" matches "ERROR: x" because IndexOf returns 0.
        /// </summary>
        private bool Filter(object item)
        {
            return !(item is DebugOutput debugOutput)
                ? false
                : (string.IsNullOrEmpty(_messageTextFilter) || CultureInfo.CurrentCulture.CompareInfo.IndexOf(debugOutput.Message, MessageTextFilter, CompareOptions.OrdinalIgnoreCase) >= 0)
                    && (!IsAnySelectedProxy || SelectedProxyTypes.Any(i => i.Data.Equals(debugOutput.ProcessName)))
                    && (debugOutput.Timestamp >= FromFilterDate && (!ToFilterDate.HasValue || debugOutput.Timestamp <= ToFilterDate));
        }

        /// <summary>
        /// During live capture only the message text is checked; the process and date filters are
        /// ignored.
        /// </summary>
        private bool LiveModeFilter(object item)
        {
            return !(item is DebugOutput debugOutput)
                ? false
                : (string.IsNullOrEmpty(_messageTextFilter) || CultureInfo.CurrentCulture.CompareInfo.IndexOf(debugOutput.Message, MessageTextFilter, CompareOptions.OrdinalIgnoreCase) >= 0);
        }

        #region Live Monitor
        /// <summary>
        /// Resets the filter UI state. _messageTextFilter is written directly, bypassing the
        /// setter, so no notification or deferred refresh is triggered.
        /// </summary>
        private void InitializeOpenLogDialog()
        {
            // Proxy drop down region
            IsProxyShowMorePillsChecked = false;
            ProxyPillsScrollViewerHeight = ProxyPillsScrollViewerDefaultHeight;
            ProxyPillsScrollBarVisibility = ScrollBarVisibility.Hidden;
            IsAnySelectedProxy = false;

            _messageTextFilter = "";
        }

        /// <summary>
        /// The page switches even when the logging check fails; the message box is informational
        /// only.
        /// </summary>
        private void OnOpenDebugModeCommand()
        {
            LogFileName = "";

            if (!CheckDebugDriverLoggingOn())
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Information, "Information", ResourceList.VMSDriversLoggingOnMessage, "OK");
            }

            MainVM.DebugMonitorLoadedPage = DebugMonitorPage.DebugMonitorDebugMode;

            DebugEvents?.Clear();
        }

        /// <summary>
        /// The same command toggles capture on and off.
        /// </summary>
        private void OnStartDetectingCommand()
        {
            if (!IsInLiveMode)
            {
                // Set before the scan, so a second press during the scan runs StopLiveMode.
                // OnWorkCompleted then sees false and does not start the collector.
                IsInLiveMode = true;

                worker = new BackgroundWorker();
                worker.DoWork += LoadAvailableProcessesInfo;
                worker.RunWorkerCompleted += OnWorkCompleted;
                worker.RunWorkerAsync();
            }
            else
            {
                StopLiveMode();
            }
        }

        private void StopLiveMode()
        {
            // The handler is removed before Stop so no further messages are appended.
            DebugOutputCollector.OnOutputDebugString -= OnDebugOutputStringReceived;
            DebugOutputCollector.Stop();

            IsInLiveMode = false;
        }

        /// <summary>
        /// Runs on the worker thread, so the process map is built off the UI thread.
        /// </summary>
        private void LoadAvailableProcessesInfo(object sender, DoWorkEventArgs e)
        {
            try
            {
                GetAllAvailableProxyServers();
            }
            catch (Exception err)
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Error", "Unable to load available processes information.\r\nException: " + err.Message, "OK");
                Logger.LogError(string.Format("Unable to load available processes information.\r\nException: {0}", err));
            }
        }

        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A stop pressed while the processes were loading, or a later start's worker, leaves
            // this capture unstarted.
            if (!IsInLiveMode || sender != worker)
                return;

            // A fresh collection per capture, so earlier events are not carried over.
            DebugEvents = new ObservableCollection<DebugOutput>();

            // Uses the collection's default view, unlike the separate ListCollectionView built for
            // reports, and filters by message text only.
            DebugEventsView = System.Windows.Data.CollectionViewSource.GetDefaultView(DebugEvents);
            DebugEventsView.Filter = new Predicate<object>(LiveModeFilter);

            // The name uses UTC time, written as day.month.year.hour.minute.second followed by up
            // to four fractional digits. The F specifier drops trailing zeros.
            LogFileName = string.Format("Debug messages - {0:dd.MM.yyyy.HH.mm.ss.FFFF}.mddm", DateTime.UtcNow);

            try
            {
                // The handler is attached only after Start succeeds. If Start throws, no handler
                // is attached and the catch resets IsInLiveMode.
                DebugOutputCollector.Start();
                DebugOutputCollector.OnOutputDebugString += OnDebugOutputStringReceived;
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsInLiveMode = true;
                }));
            }
            catch (Exception ex)
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Error", ex.Message, "OK");
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsInLiveMode = false;
                }));
            }
        }

        /// <summary>
        /// Rebuilt on every start, so only processes running at that moment are mapped; messages
        /// from proxies started later are ignored.
        /// </summary>
        private void GetAllAvailableProxyServers()
        {
            try
            {
                availableProcesses = new Dictionary<int, string>();

                var processList = Process.GetProcesses().ToList();
                var driverNameIdRelations = GetProxyIdToDriverNameRelations();

                foreach (Process process in processList)
                {
                    string proxySrvDriverId = string.Empty;
                    // The name test is case-insensitive.
                    if (process.ProcessName.ToLowerInvariant().Contains("proxysrv"))
                    {
                       string commandLineArguments = GetProcessCommandLineArguments(process.Id);
                        // A process with no WMI match, or with a failed query, is skipped.
                        if (string.IsNullOrEmpty(commandLineArguments))
                            continue;

                        try
                        {
                            // Takes the text that starts 7 characters after the last ".exe" and
                            // ends before the first '_'. If the computed length is negative or out
                            // of range, Substring throws and the empty catch skips this process.
                            proxySrvDriverId = commandLineArguments.Substring(commandLineArguments.LastIndexOf(".exe") + 7, commandLineArguments.IndexOf('_') - commandLineArguments.LastIndexOf(".exe") - 7);
                            var splitProxySrvDriverId = proxySrvDriverId.Split('-');
                            // A "id-suffix" form is shown as "driver name - suffix". An ID missing
                            // from the CSV is shown as the ID itself.
                            string driverName = driverNameIdRelations.TryGetValue(splitProxySrvDriverId[0], out string listedName) ? listedName : splitProxySrvDriverId[0];
                            if (splitProxySrvDriverId.Length > 1)
                            {
                                availableProcesses.Add(process.Id, driverName + " - " + splitProxySrvDriverId[1]);
                            }
                            else
                            {
                                availableProcesses.Add(process.Id, driverName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                // Failures outside a single process also land here, such as a repeated ID in the
                // CSV. The map then keeps only what was added before the failure.
                Logger.LogError("Error getting processes {0}", e);
            }
        }

        /// <summary>
        /// Each call runs a new WMI query through WMIHelper and scans its results for a matching
        /// ProcessId, comparing as strings. No match, or any exception (including a null command
        /// line), returns an empty string.
        /// </summary>
        private string GetProcessCommandLineArguments(int processId)
        {
            try
            {
                var processList = WMIHelper.GetManagementObjectsWMI("Name", "root\\CIMV2", "Win32_Process", "ProxySrv");
                foreach (var process in processList)
                {
                    if (process.Properties["ProcessId"].Value.ToString() == processId.ToString())
                    {
                        return process.Properties["Commandline"].Value.ToString();
                    }
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a map from each CSV row's last field (the ID) to its first field (the name). For
        /// example, the row "Driver A,x,12" maps "12" to "Driver A". A repeated ID makes Add throw.
        /// </summary>
        private Dictionary<string, string> GetProxyIdToDriverNameRelations()
        {
            Dictionary<string, string> proxyIdToDriverNameRelations = new Dictionary<string, string>();

            // Rows are split on Environment.NewLine, and blank rows are dropped.
            var csvDriverIdData =
                AssemblyHelper.GetEmbeddedFileContent(
                        "VideoOS.Diagnostics.Tools.Core.Resources.DriverToNumber.csv").Split(
                    new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var driverIdRow in csvDriverIdData)
            {
                var splitRow = driverIdRow.Split(',');
                proxyIdToDriverNameRelations.Add(splitRow[splitRow.Count() - 1].Trim(), splitRow[0].Trim());
            }
            return proxyIdToDriverNameRelations;
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling thread until the event is added on the UI thread.
        /// Events are stamped with local DateTime.Now, while the file name uses UTC.
        /// </summary>
        private void OnDebugOutputStringReceived(int pid, string text)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if(availableProcesses.ContainsKey(pid))
                {
                    // The last two characters are dropped, assumed to be a line terminator. Text
                    // shorter than two characters is kept whole.
                    DebugEvents.Add(new DebugOutput(DateTime.Now, availableProcesses[pid], pid, text.Count() < 2 ? text : text.Remove(text.Count() - 2)));

                    LogsNotSaved = true;
                    IsEventsListEmpty = false;
                }
            });
        }

        /// <summary>
        /// Returns true only after the file is written, which LeaveLiveMonitor needs to decide
        /// whether to clear and leave.
        /// </summary>
        private bool StopAndSaveDebugMessages()
        {
            try
            {
                // Capture is stopped first, so no messages are added while the view is being
                // serialized.
                if (IsInLiveMode)
                {
                    StopLiveMode();
                }

                var path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceList.VideoOS), LogFileName);
                // Serializes the view rather than DebugEvents, so only events passing the current
                // filter are written, in view order.
                XmlHelper.Serialize(DebugEventsView.Cast<DebugOutput>().ToList(), path);
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Information, "File saved", "Debug Monitor Report saved at: '" + path + "'.", "OK");
                LogsNotSaved = false;
                return true;
            }
            catch (Exception ex)
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Error", "Unable to save report.\r\nException: " + ex.Message, "OK");
                Logger.LogError(string.Format("Unable to save Debug Messages file. Error: {0}", ex));
                return false;
            }
        }
        #endregion

        #region Date filtering methods -------------------------------------------------------

        /// <summary>
        /// A missing date on either side counts as valid, and equal dates are valid. Only From
        /// later than To fails, and it sets the error text.
        /// </summary>
        private bool ValidateFilterDates(DateTime? startDate, DateTime? endDate, out string error)
        {
            error = string.Empty;
            if (!startDate.HasValue || !endDate.HasValue)
            {
                return true;
            }
            else if (startDate.Value > endDate.Value)
            {
                error = "In the \"Filter\" section \"From date\" cannot be after \"To date\"!";
                return false;
            }

            return true;
        }
        #endregion

        #region ITabViewModel Methods

        /// <summary>
        /// Unsaved messages prompt first. Save clears the list only if saving succeeds, Don't save
        /// clears it directly, and Cancel or a failed save returns false without stopping capture.
        /// After that, any running capture is stopped and the default page reloads.
        /// </summary>
        private bool LeaveLiveMonitor()
        {
            if (LogsNotSaved)
            {
                // Primary is the first button, Save; Secondary is the second, Don't save. Any
                // other response is treated as cancel.
                CustomMessageBox.Response response = MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Save log messages", "There are unsaved log messages. Would you like to save them?", "Save", "Don't save", "Cancel").Response;

                if (response == CustomMessageBox.Response.Primary)
                {
                    if (StopAndSaveDebugMessages())
                    {
                        ClearEventsList();
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (response == CustomMessageBox.Response.Secondary)
                {
                    ClearEventsList();
                }
                else
                {
                    return false;
                }

            }
            if (IsInLiveMode)
            {

                StopLiveMode();
            }

            InitializeDefaultPage();

            return true;
        }

        /// <summary>
        /// Closing is allowed only when LeaveLiveMonitor returns true.
        /// </summary>
        public bool IsSafeToClose()
        {
            return LeaveLiveMonitor();
        }
        private void OnDeleteLogFileCommand(LogFileItem logFile)
        {
            // Secondary is the second button, "Yes", so only that answer deletes the file.
            if (MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Delete log file", "The following file will be deleted permanently:\r\n\r\n" +
                logFile.Name + "\r\n\r\n" + "Do you want to proceed?", "No", "Yes").Response == CustomMessageBox.Response.Secondary)
            {
                try
                {
                    File.Delete(Path.Combine(_diagnosticsPath, logFile.Name));
                    // The rescan updates the list and IsDebugLogsAvailable, but the page is not
                    // switched here.
                    CollectLogFiles();
                }
                catch { MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Failed delete file", "An error occured while deleting file:\r\n\r\n" + logFile.Name, "OK"); }
            }
        }

        /// <summary>
        /// Clearing LogsNotSaved keeps a later LeaveLiveMonitor from prompting.
        /// </summary>
        private void ClearEventsList()
        {
            DebugEvents?.Clear();
            LogsNotSaved = false;
            IsEventsListEmpty = true;
        }
        #endregion

        #region OpenLogFileDialog
        /// <summary>
        /// Returns true only when both the devices ini and the proxies ini show logging on.
        /// </summary>
        private bool CheckDebugDriverLoggingOn()
        {
            List<string> configFileNames = new List<string>();
            configFileNames.Add(ResourceList.DevicesIniFileName);
            configFileNames.Add(ResourceList.ProxiesIniFileName);

            bool deviceIniLog = false;
            bool proxySrvIniLog = false;
            foreach (var fileName in configFileNames)
            {
                List<string> outputPath = new List<string>();
                // Collects every matching path under the driver folder, including subfolders.
                IOManager.Instance.FindAllFileInstancesRecursive(IOResources.VideoDeviceDrivers, fileName, outputPath);

                foreach (var path in outputPath)
                {
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        var data = File.ReadAllLines(path).ToList();
                        // The file kind is decided by whether the path contains the devices ini
                        // name; every other file is checked as a proxies ini.
                        if (path.Contains(ResourceList.DevicesIniFileName))
                        {
                            // List.Contains compares whole lines, so a header with extra spaces is
                            // not found.
                            if (data.Contains("[Logging]"))
                            {
                                int index = data.IndexOf("[Logging]");
                                // Checks whether the line after the header contains "5". Each
                                // later file of the same kind overwrites the flag, so the last
                                // file found decides.
                                deviceIniLog = data[index + 1]?.Contains("5") ?? false;
                            }
                            else { deviceIniLog = false; }
                        }
                        else
                        {
                            if (data.Contains("[ProxySrvLogging]"))
                            {
                                int index = data.IndexOf("[ProxySrvLogging]");
                                proxySrvIniLog = data[index + 1]?.Contains("5") ?? false;
                            }
                            else { proxySrvIniLog = false; }
                        }
                    }
                }
            }
            return deviceIniLog && proxySrvIniLog;
        }

        private void OpenLogFileDialog()
        {
            // A WinForms dialog limited to .mddm files.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "VideoOS Debug messages (*.mddm)|*.mddm"
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The full path is passed on; Path.Combine in Worker_DoWork keeps it because it is
                // rooted.
                LoadPageOpenLogFile(dialog.FileName);
            }
        }

        #endregion
        #endregion
    }
}

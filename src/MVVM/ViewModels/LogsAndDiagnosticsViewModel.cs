/*
 * Backs the Logs & Diagnostics tab. It lists saved diagnostics reports (.mclog) and zipped log
 * archives found on disk, runs a diagnostics collection for the local machine, opens existing
 * report files, and fills the many observable collections the view binds to. A run goes from
 * RunDiagnostics through a BackgroundWorker into SystemConfigurationThreading. When site
 * information arrives, FindAndDisplaySystemConfiguration runs on the UI thread and
 * DisplayInformation clears and refills every section and the test list. Shared state is the
 * GlobalSystemData.Instance singleton, CurrentSystemData, the static TestItems list, and the
 * IsSavedReport flag that arms the save prompts. After a save, delete, collection or navigation,
 * CollectDiagnosticsData rescans the folders and MainVM.LoadedTab is picked from
 * IsDiagnosticsDataAvailable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tool.MVVM.Views;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.Threading;
using VideoOS.Diagnostics.Tools.Core.Tests;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using Enums = VideoOS.Diagnostics.Tools.Core.Enumerations;
using ElementCollections = VideoOS.Diagnostics.Tools.Core.SystemData.ElementCollections;
using Logger = VideoOS.Diagnostics.Tools.Core.Logger;
using Managers = VideoOS.Diagnostics.Tools.Core.Managers;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    /// <summary>
    /// The constructor needs the MainViewModel and ends by calling CollectDiagnosticsData, so
    /// creating an instance reads the XML cache file and scans folders. InitializeTables also looks
    /// up cell templates in ControlManager.ResourceHolderUserControl, so that resource holder must
    /// already contain them.
    /// </summary>
    public class LogsAndDiagnosticsViewModel : ViewModelBase, ITabViewModel
    {
        public string Header => "Logs & Diagnostics";
        public MainViewModel MainVM { get; set; }
        public UpgradePrerequisitesCheckViewModel PrerequisitesViewModel { get; set; }
        /// <summary>
        /// The group-box collections are emptied only by ClearAllReportInformation and refilled by
        /// DisplaySystemInformation and DisplayHardwareInformation, which only add rows.
        /// </summary>
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> OperatingSystemViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> MemoryViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> ProcessorViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> GPUViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> InstalledComponentsViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> DomainAndUserViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> ComputerSystemProductViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> ComputerSystemViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> BIOSViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem> BaseBoardViewItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxWithExpanderViewItem> LogicalDrivesRowItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxWithExpanderViewItem>();
        public ObservableCollection<UI.Controls.VideoOSGroupBoxWithExpanderViewItem> PhysicalDrivesRowItems { get; set; } = new ObservableCollection<UI.Controls.VideoOSGroupBoxWithExpanderViewItem>();
        /// <summary>
        /// These table collections are not touched by ClearAllReportInformation. Each one is
        /// cleared at the start of its own Display method, inside that method's try block.
        /// </summary>
        public ObservableCollection<SoftwareProduct> SoftwareProductItems { get; set; } = new ObservableCollection<SoftwareProduct>();
        public ObservableCollection<InstalledPatch> InstalledPatchItems { get; set; } = new ObservableCollection<InstalledPatch>();
        public ObservableCollection<InstalledPlugin> InstalledPluginItems { get; set; } = new ObservableCollection<InstalledPlugin>();
        public ObservableCollection<AvailableService> AvailableServices { get; set; } = new ObservableCollection<AvailableService>();
        public ObservableCollection<AppPoolInfo> AppPoolItems { get; set; } = new ObservableCollection<AppPoolInfo>();
        public ObservableCollection<PortInfo> PortInfoItems { get; set; } = new ObservableCollection<PortInfo>();
        public ObservableCollection<DriverInfo> DriverInfoItems { get; set; } = new ObservableCollection<DriverInfo>();
        public ObservableCollection<FirewallElement> FirewallElements { get; set; } = new ObservableCollection<FirewallElement>();
        public ObservableCollection<ChartResult> ChartResults { get; set; } = new ObservableCollection<ChartResult>();
        public ObservableCollection<SecurityProduct> SecurityProducts { get; set; } = new ObservableCollection<SecurityProduct>();
        /// <summary>
        /// Column sets are assigned once by InitializeTables. Each is an ObservableCollection
        /// stored through its Collection base type.
        /// </summary>
        public Collection<VideoOSTableColumnBase> ReportItemsTableColumns { get; set; }
        public Collection<VideoOSTableColumnBase> LogItemsTableColumns { get; set; }
        public Collection<VideoOSTableColumnBase> SoftwareProductItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> InstalledPatchItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> InstalledPluginItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> AvailableServicesColumns { get; set; }
        public Collection<VideoOSTableColumnBase> AppPoolItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> PortInfoItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> DriverInfoItemsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> TestItemsViewColumns { get; set; }
        public ObservableCollection<LogFileItem> ReportItems { get; set; }
        public ObservableCollection<LogFileItem> LogItems { get; set; }
        /// <summary>
        /// Static, so every instance of this view model shares one test list. DisplayTests rebuilds
        /// it and the SelectedResults setter prunes it.
        /// </summary>
        public static ObservableCollection<TestItem> TestItems { get; set; } = new ObservableCollection<TestItem>();
        /// <summary>
        /// GetDefaultView returns the view tied to the static TestItems collection, so the Filter
        /// the constructor assigns applies to every binding of that collection. FilteredTest calls
        /// Refresh on it.
        /// </summary>
        public System.ComponentModel.ICollectionView TestItemsView { get; set; } = System.Windows.Data.CollectionViewSource.GetDefaultView(TestItems);
        public Collection<VideoOSTableColumnBase> FirewallElementsColumns { get; set; }
        public Collection<VideoOSTableColumnBase> SecurityProductsColumns { get; set; }
        /// <summary>
        /// The Data strings must match the case labels in the SelectedResults setter exactly. "All"
        /// has no case, so choosing it leaves the full list that DisplayTests has just rebuilt.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> DropDownMenuItems { get; set; } = new ObservableCollection<VideoOSDropDownItem>
        {
            new VideoOSDropDownItem
            {
                Data = "All"
            },
            new VideoOSDropDownItem
            {
                Data = "Passed"
            },
            new VideoOSDropDownItem
            {
                Data = "Warning"
            },
            new VideoOSDropDownItem
            {
                Data = "Failed"
            },
            new VideoOSDropDownItem
            {
                Data = "Failed to execute"
            },
        };

        /// <summary>
        /// Starts true, so before any run, navigating back or closing asks no question. It becomes
        /// false when fresh site information arrives. It becomes true again after a file is opened
        /// or a save writes at least one file; "Don't save" sets the field directly.
        /// </summary>
        private bool _isSavedReport = true;
        public bool IsSavedReport
        {
            get { return _isSavedReport; }
            set
            {
                _isSavedReport = value;
                NotifyPropertyChanged(nameof(IsSavedReport));
            }
        }

        VideoOSDropDownItem _selectedResults;
        /// <summary>
        /// Each assignment first rebuilds the whole list and chart from CurrentSystemData, then
        /// removes every test whose result differs from the chosen one. Example: 10 tests, 6
        /// passed; choosing "Passed" re-adds all 10 and then removes the 4 others.
        /// </summary>
        public VideoOSDropDownItem SelectedResults
        {
            get { return _selectedResults; }
            set
            {
                _selectedResults = value;
                NotifyPropertyChanged(nameof(SelectedResults));
                DisplayTests();
                // A null Data value, such as from a chart click that hit no slice, stops here
                // after the rebuild, so all tests stay listed.
                if (SelectedResults?.Data == null)
                {
                    return;
                }
                switch (SelectedResults.Data as string)
                {
                    case ("Passed"):
                        // ToList copies the matches first, because removing from TestItems while
                        // the Where still enumerated it would break the enumeration. All only
                        // drives the removals; Remove returns true for each item taken from the
                        // list, so every match is visited.
                        TestItems.Where(t => t.Result != Enums.TestStatus.Passed).ToList().All(t => TestItems.Remove(t));
                        break;
                    case ("Failed"):
                        TestItems.Where(t => t.Result != Enums.TestStatus.Failed).ToList().All(t => TestItems.Remove(t));
                        break;
                    case ("Warning"):
                        TestItems.Where(t => t.Result != Enums.TestStatus.Warning).ToList().All(t => TestItems.Remove(t));
                        break;
                    case ("Failed to execute"):
                        TestItems.Where(t => t.Result != Enums.TestStatus.FailedToRun).ToList().All(t => TestItems.Remove(t));
                        break;
                }
            }
        }

        /// <summary>
        /// Backing field for IsDiagnosticsDataAvailable. CollectDataFromPath sets it, and several
        /// methods read it to choose between the default tab and the existing-reports tab.
        /// </summary>
        private bool _isDiagnosticsDataAvailable;

        private LogFileItem _selectedReportItem;
        public LogFileItem SelectedReportItem
        {
            get
            {
                return _selectedReportItem;
            }
            set
            {
                // The equality check means assigning the same item again raises no change
                // notification.
                if (_selectedReportItem != value)
                {
                    _selectedReportItem = value;
                    NotifyPropertyChanged(nameof(SelectedReportItem));
                }
            }
        }

        private LogFileItem _selectedLogItem;
        public LogFileItem SelectedLogItem
        {
            get
            {
                return _selectedLogItem;
            }
            set
            {
                if (_selectedLogItem != value)
                {
                    _selectedLogItem = value;
                    NotifyPropertyChanged(nameof(SelectedLogItem));
                }
            }
        }

        /// <summary>
        /// True once any report or log file has been found by the current CollectDiagnosticsData
        /// scan. It is reset to false at the start of every scan.
        /// </summary>
        public bool IsDiagnosticsDataAvailable
        {
            get
            {
                return _isDiagnosticsDataAvailable;
            }
            set
            {
                if (_isDiagnosticsDataAvailable != value)
                {
                    _isDiagnosticsDataAvailable = value;
                    NotifyPropertyChanged(nameof(IsDiagnosticsDataAvailable));
                }
            }
        }

        /// <summary>
        /// Each read calls Site.CreateEmptySite() again. RunDiagnostics reads it twice, once for
        /// the key and once for the name, and later lookups in FindAndDisplaySystemConfiguration
        /// match sites by name rather than by reference.
        /// </summary>
        internal Site LocalSite => Site.CreateEmptySite();

        private string _allTestsCountText;

        /// <summary>
        /// The setter takes the bare count and adds the prefix, so "12" becomes "All tests: 12".
        /// Assigning the getter's value back would add the prefix a second time.
        /// </summary>
        public string AllTestsCountText
        {
            get => _allTestsCountText;
            set
            {
                // The prefix is added on every assignment, so callers must pass only the number.
                _allTestsCountText = "All tests: " + value;
                NotifyPropertyChanged(nameof(AllTestsCountText));
            }
        }

        /// <summary>
        /// The worker, the threading object and the token source are created again for each run by
        /// InitializeBackgroundWorker. InfoCollection_Canceled may set the first two to null.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private SystemConfigurationThreading _sitesInfoThread;
        private string _softwareLicense;
        private string _firewallEnabled;
        private ChartResult _selectedChartResult;
        private ChartResult _selectedPortChartResult;

        /// <summary>
        /// Holds the dialog built by UpgradePrerequisitesCheck. It is replaced on each call.
        /// </summary>
        internal UpgradePrerequisitesSelectProductVersionDialog PrerequisitesProductVersionDialog { get; set; }

        /// <summary>
        /// Its token is handed to SystemConfigurationThreading, and InfoCollection_Canceled cancels
        /// it.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private string _searchText;

        /// <summary>
        /// InitializeTables sets this to the DATE column, so reports are first sorted by date.
        /// </summary>
        private VideoOSTableColumnBase _reportsSortColumn;
        public VideoOSTableColumnBase ReportsSortColumn
        {
            set
            {
                _reportsSortColumn = value;
                NotifyPropertyChanged(nameof(ReportsSortColumn));
            }
            get
            {
                return _reportsSortColumn;
            }
        }

        private VideoOSTableColumnBase _logsSortColumn;
        public VideoOSTableColumnBase LogsSortColumn
        {
            set
            {
                _logsSortColumn = value;
                NotifyPropertyChanged(nameof(LogsSortColumn));
            }
            get
            {
                return _logsSortColumn;
            }
        }

        public string SoftwareLicense
        {
            get
            {
                return _softwareLicense;
            }
            set
            {
                _softwareLicense = value;
                NotifyPropertyChanged(nameof(SoftwareLicense));
            }
        }

        public string FirewallEnabled
        {
            get => _firewallEnabled;
            set
            {
                _firewallEnabled = value;
                NotifyPropertyChanged(nameof(FirewallEnabled));
            }
        }

        public ChartResult SelectedChartResult
        {
            get => _selectedChartResult;
            set
            {
                _selectedChartResult = value;
                NotifyPropertyChanged(nameof(SelectedChartResult));
            }
        }

        public ChartResult SelectedPortChartResult
        {
            get => _selectedPortChartResult;
            set
            {
                _selectedPortChartResult = value;
                NotifyPropertyChanged(nameof(SelectedPortChartResult));
            }
        }

        /// <summary>
        /// Setting the search text also toggles the test filter through FilteredTest.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                NotifyPropertyChanged(nameof(SearchText));
                // Typing the text that is already the filter clears it; any other text becomes the
                // filter. Example: with FilteredTest "disk", setting "disk" again gives "" and
                // shows all tests, while setting "net" filters on "net".
                FilteredTest = FilteredTest != null && FilteredTest.Equals(value) ? string.Empty : value;
            }
        }

        /// <summary>
        /// The configuration last passed to DisplayInformation. DisplayTests reads its
        /// TestCollection, so tests can be listed or filtered only after a display has set it.
        /// </summary>
        internal SystemConfiguration CurrentSystemData { get; set; }

        #region commands definitions

        private RelayCommand<object> _runDiagnosticsCommand;
        /// <summary>
        /// Each command is created on first read and cached in its backing field, so every binding
        /// gets the same instance. The same pattern is used for all commands below.
        /// </summary>
        public RelayCommand<object> RunDiagnosticsCommand => _runDiagnosticsCommand ?? (_runDiagnosticsCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                RunDiagnostics();
                                                                                            }));

        private RelayCommand<object> _upgradePrerequisitesCommand;
        public RelayCommand<object> UpgradePrerequisitesCommand => _upgradePrerequisitesCommand ?? (_upgradePrerequisitesCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                UpgradePrerequisitesCheck();
                                                                                            }));

        private RelayCommand<object> _collectLogsCommand;
        public RelayCommand<object> CollectLogsCommand => _collectLogsCommand ?? (_collectLogsCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                CollectLogs();
                                                                                            }));

        private RelayCommand<object> _collectDefaultLogsCommand;
        public RelayCommand<object> CollectDefaultLogsCommand => _collectDefaultLogsCommand ?? (_collectDefaultLogsCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                CollectDefaultLogs();
                                                                                            }));

        private RelayCommand<object> _openExistingLogsCommand;
        public RelayCommand<object> OpenExistingLogsCommand => _openExistingLogsCommand ?? (_openExistingLogsCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                OpenExistingData();
                                                                                            }));

        private RelayCommand<object> _navigateBackCommand;
        public RelayCommand<object> NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                PerformNavigateBack();
                                                                                            }));

        private RelayCommand<object> _openUnderlinedCommand;
        public RelayCommand<object> OpenUnderlinedCommand => _openUnderlinedCommand ?? (_openUnderlinedCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                // The parameter is the file name shown in the
                                                                                                // underlined report cell. It is joined to
                                                                                                // DiagnosticsPath, so this route opens only reports
                                                                                                // that lie in that folder.
                                                                                                OpenExistingDataInternal(Path.Combine(IOResources.DiagnosticsPath, param.ToString()));
                                                                                            }));

        private RelayCommand<object> _saveReportCommand;
        public RelayCommand<object> SaveReportCommand => _saveReportCommand ?? (_saveReportCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                SaveReport();
                                                                                            }));

        private RelayCommand<object> _deleteLogReportCommand;
        public RelayCommand<object> DeleteLogReportCommand => _deleteLogReportCommand ?? (_deleteLogReportCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                // The parameter is cast with as, so anything that is
                                                                                                // not a LogFileItem arrives as null.
                                                                                                // DeleteLogReportInternal reads the item's Name
                                                                                                // before its try block.
                                                                                                DeleteLogReportInternal(param as LogFileItem);
                                                                                            }));

        private RelayCommand<object> _copyToClipboardCommand;
        public RelayCommand<object> CopyToClipboardCommand => _copyToClipboardCommand ?? (_copyToClipboardCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                CopyToClipboard(param as LogFileItem);
                                                                                            }));

        private RelayCommand<object> _openFileLocationCommand;
        public RelayCommand<object> OpenFileLocationCommand => _openFileLocationCommand ?? (_openFileLocationCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                OpenFileLocation(param as LogFileItem);
                                                                                            }));

        private RelayCommand<object> _chartPreviewMouseDownCommand;
        public RelayCommand<object> ChartPreviewMouseDownCommand => _chartPreviewMouseDownCommand ?? (_chartPreviewMouseDownCommand = new RelayCommand<object>(
                                                                                            (param) =>
                                                                                            {
                                                                                                // The parameter is passed through unchanged;
                                                                                                // OnChartSeriesClickSelectTests expects the mouse
                                                                                                // event args of the click.
                                                                                                OnChartSeriesClickSelectTests(param);
                                                                                            }));

        #endregion commands definitions

        #region Constructors

        /// <summary>
        /// The order matters. InitializeTables creates ReportItems and LogItems before
        /// CollectDiagnosticsData clears and fills them. The filter is attached before any tests
        /// can be listed. The prerequisites view model receives this instance.
        /// </summary>
        public LogsAndDiagnosticsViewModel(MainViewModel mainViewModel)
        {
            MainVM = mainViewModel;

            InitializeTables();

            TestItemsView.Filter = Filter;
            PrerequisitesViewModel = new UpgradePrerequisitesCheckViewModel(MainVM, this);
            CollectDiagnosticsData();
        }

        /// <summary>
        /// Builds the column set for every table. Template columns fetch their DataTemplate by key
        /// with FindResource, which throws if the key is absent, so a missing template stops
        /// construction.
        /// </summary>
        private void InitializeTables()
        {
            ReportItems = new ObservableCollection<LogFileItem>();
            ReportItemsTableColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTemplateColumn
                {
                    Header = "DIAGNOSTICS REPORTS",
                    ItemDataPropertyName = nameof(LogFileItem.Name),
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("UnderlineTableCellDataTemplate"),
                    IsSortable = false,
                    Width = 445
                },
                new VideoOSTableTimestampColumn
                {
                    Header = "DATE",
                    ItemTimestampPropertyName = nameof(LogFileItem.DateTime),
                    Format = "dd/MM/yyyy HH:mm:ss",
                    IsSortable = true
                },
                new VideoOSTableTemplateColumn
                {
                    ItemDataPropertyName = nameof(LogFileItem.RowButtons),
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("RowButtonsCellTemplate"),
                    IsSortable = false,
                },
            };
            // Index 1 is the DATE column, so the initial sort depends on the column order declared
            // just above.
            ReportsSortColumn = ReportItemsTableColumns.ToList()[1];

            LogItems = new ObservableCollection<LogFileItem>();
            LogItemsTableColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "LOG REPORTS",
                    ItemTextPropertyName = nameof(LogFileItem.Name),
                    IsSortable = false,
                    Width = 445
                },
                new VideoOSTableTimestampColumn
                {
                    Header = "DATE",
                    ItemTimestampPropertyName = nameof(LogFileItem.DateTime),
                    Format = "dd/MM/yyyy HH:mm:ss",
                    IsSortable = true
                },
                new VideoOSTableTemplateColumn
                {
                    ItemDataPropertyName = nameof(LogFileItem.RowButtons),
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("RowButtonsCellTemplate"),
                    IsSortable = false,
                },
            };
            // As for reports, index 1 selects the DATE column of the log table.
            LogsSortColumn = LogItemsTableColumns.ToList()[1];

            SoftwareProductItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Software",
                    ItemTextPropertyName = nameof(SoftwareProduct.Name),
                    IsSortable = true,
                    Width = 440
                },
                new VideoOSTableTextColumn
                {
                    Header = "Version",
                    ItemTextPropertyName = nameof(SoftwareProduct.Version),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Release",
                    ItemTextPropertyName = nameof(SoftwareProduct.Release),
                    IsSortable = true
                },
            };

            InstalledPatchItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Product",
                    ItemTextPropertyName = nameof(InstalledPatch.ProductName),
                    IsSortable = true,
                    Width = 350
                },
                new VideoOSTableTextColumn
                {
                    Header = "Patch",
                    ItemTextPropertyName = nameof(InstalledPatch.Patch),
                    IsSortable = true,
                    Width = 330
                },
                new VideoOSTableTextColumn
                {
                    Header = "Version",
                    ItemTextPropertyName = nameof(InstalledPatch.Version),
                    IsSortable = true,
                    Width = 130
                },
                new VideoOSTableTextColumn
                {
                    Header = "Install Date",
                    ItemTextPropertyName = nameof(InstalledPatch.InstallDate),
                    IsSortable = true,
                    Width = 100
                },
            };

            InstalledPluginItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Product",
                    ItemTextPropertyName = nameof(InstalledPlugin.PluginName),
                    IsSortable = true,
                    Width = 440
                },
                new VideoOSTableTextColumn
                {
                    Header = "Version",
                    ItemTextPropertyName = nameof(InstalledPlugin.Version),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Install Date",
                    ItemTextPropertyName = nameof(InstalledPlugin.InstallDate),
                    IsSortable = true
                },
            };

            AvailableServicesColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Name",
                    ItemTextPropertyName = nameof(AvailableService.Name),
                    IsSortable = true,
                    Width = 290
                },
                new VideoOSTableTextColumn
                {
                    Header = "Status",
                    ItemTextPropertyName = nameof(AvailableService.Status),
                    IsSortable = true,
                    Width = 70
                },
                new VideoOSTableTextColumn
                {
                    Header = "Condition",
                    ItemTextPropertyName = nameof(AvailableService.Condition),
                    IsSortable = true,
                    Width = 80
                },
                new VideoOSTableTextColumn
                {
                    Header = "Startup Type",
                    ItemTextPropertyName = nameof(AvailableService.StartupType),
                    IsSortable = true,
                    Width = 90
                },
                new VideoOSTableTextColumn
                {
                    Header = "Log On As",
                    ItemTextPropertyName = nameof(AvailableService.LogOnAs),
                    IsSortable = true,
                    Width = 240
                },
            };

            AppPoolItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "AppPool Name",
                    ItemTextPropertyName = nameof(AppPoolInfo.Name),
                    IsSortable = true,
                    Width = 350
                },
                new VideoOSTableTextColumn
                {
                    Header = "Identity",
                    ItemTextPropertyName = nameof(AppPoolInfo.Identity),
                    IsSortable = true
                },
            };

            PortInfoItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Service",
                    ItemTextPropertyName = nameof(PortInfo.Service),
                    IsSortable = true,
                    Width = 400
                },
                new VideoOSTableTextColumn
                {
                    Header = "Port",
                    ItemTextPropertyName = nameof(PortInfo.Port),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Protocol",
                    ItemTextPropertyName = nameof(PortInfo.Protocol),
                    IsSortable = true
                }
            };

            DriverInfoItemsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Name",
                    ItemTextPropertyName = nameof(DriverInfo.Name),
                    IsSortable = true,
                    Width = 330
                },
                new VideoOSTableTextColumn
                {
                    Header = "Address",
                    ItemTextPropertyName = nameof(DriverInfo.Address),
                    IsSortable = true,
                    Width = 150
                },
                new VideoOSTableTextColumn
                {
                    Header = "Port",
                    ItemTextPropertyName = nameof(DriverInfo.Port),
                    IsSortable = true,
                    Width = 20
                },
                new VideoOSTableTextColumn
                {
                    Header = "Firmware",
                    ItemTextPropertyName = nameof(DriverInfo.Firmware),
                    IsSortable = true,
                    Width = 75
                },
                new VideoOSTableTextColumn
                {
                    Header = "Hardware ID",
                    ItemTextPropertyName = nameof(DriverInfo.HardwareId),
                    IsSortable = true,
                    Width = 282
                },
                new VideoOSTableTextColumn
                {
                    Header = "Driver Name",
                    ItemTextPropertyName = nameof(DriverInfo.DriverName),
                    IsSortable = true,
                    Width = System.Windows.Controls.DataGridLength.Auto
                },
                new VideoOSTableTextColumn
                {
                    Header = "Device Model",
                    ItemTextPropertyName = nameof(DriverInfo.DeviceModel),
                    IsSortable = true,
                    Width = System.Windows.Controls.DataGridLength.Auto
                }
            };

            TestItemsViewColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTemplateColumn
                {
                    Header = "Name",
                    ItemDataPropertyName = nameof(TestItem.Name),
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("TestNameCellTemplate"),
                    IsSortable = false
                },
                new VideoOSTableTemplateColumn
                {
                    Header = "Result",
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("ExpanderWithSearchCellTemplate"),
                    IsSortable = false,
                    Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.Star)
                },
            };
            FirewallElementsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Application",
                    ItemTextPropertyName = nameof(FirewallElement.Name),
                    IsSortable = true,
                    Width = 330
                },
                new VideoOSTableTextColumn
                {
                    Header = "Port",
                    ItemTextPropertyName = nameof(FirewallElement.Port),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Protocol",
                    ItemTextPropertyName = nameof(FirewallElement.Protocol),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Enabled",
                    ItemTextPropertyName = nameof(FirewallElement.IsEnabled),
                    IsSortable = true
                },
            };
            SecurityProductsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn
                {
                    Header = "Name",
                    ItemTextPropertyName = nameof(SecurityProduct.Name),
                    IsSortable = true,
                    Width = 330
                },
                new VideoOSTableTextColumn
                {
                    Header = "Status",
                    ItemTextPropertyName = nameof(SecurityProduct.Status),
                    IsSortable = true
                },
                new VideoOSTableTextColumn
                {
                    Header = "Update Status",
                    ItemTextPropertyName = nameof(SecurityProduct.UpdateStatus),
                    IsSortable = true
                },
            };
        }

        #endregion Constructors

        #region UserInteractions

        /// <summary>
        /// Does nothing once the current results are saved, so repeated clicks do not write
        /// duplicate report files.
        /// </summary>
        private void SaveReport()
        {
            if (IsSavedReport)
            {
                return;
            }
            PerformSave();
        }

        /// <summary>
        /// Starts a fresh local run. GlobalSystemData is emptied and receives one entry for an
        /// empty local site, with a SystemConfiguration named after that site. The loading page is
        /// shown, and the work continues on the background worker. Results return through
        /// _sitesInfoThread_OnSiteInformationAvailable.
        /// </summary>
        private void RunDiagnostics()
        {
            GlobalSystemData.Instance.Clear();
            GlobalSystemData.Instance.TryAdd(LocalSite, new SystemConfiguration(LocalSite.Name));
            MainVM.ShowLoadingPage("Analyzing...please wait");

            Logger.Logger.LogGeneral("Initialization of components completed");
            Logger.Logger.LogGeneral("Initializing Backgroundworker...");
            InitializeBackgroundWorker();
            Logger.Logger.LogGeneral("Initialization of backgroundWorker completed");
        }

        private void UpgradePrerequisitesCheck()
        {
            // An empty version list means there is no product version to offer for an upgrade
            // check, so only an information box is shown.
            if (PrerequisitesViewModel.VideoOsVersionItems.Count == 0)
            {
                MainVM.ShowMessageBox(
                        UI.Controls.CustomMessageBox.MessageBoxType.Information,
                        "Run upgrade check",
                        "Your product version is up to date. " + Environment.NewLine,
                        "OK");
            }
            else
            {
                // The overlay flag wraps the modal dialog. ShowDialog blocks until the dialog
                // closes, after which the overlay is cleared.
                MainVM.IsDialogOverlayShown = true;
                PrerequisitesProductVersionDialog = new UpgradePrerequisitesSelectProductVersionDialog
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = PrerequisitesViewModel
                };
                PrerequisitesProductVersionDialog.ShowDialog();
                MainVM.IsDialogOverlayShown = false;
            }
        }

        /// <summary>
        /// Shows the collect-logs dialog modally. Only a true dialog result starts collection;
        /// Cancel or close just clears the overlay.
        /// </summary>
        private void CollectLogs()
        {
            MainVM.IsDialogOverlayShown = true;
            LogAndDiagnosticsCollectLogs logsDialog = new LogAndDiagnosticsCollectLogs
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            var logsDialogVm = new LogAndDiagnosticsCollectLogsViewModel(logsDialog, MainVM);
            logsDialog.DataContext = logsDialogVm;

            var dialogResult = logsDialog.ShowDialog();

            if (dialogResult == true)
            {
                MainVM.IsPageLoadingVisible = true;
                MainVM.IsDialogOverlayShown = false;
                // The completion handler is attached before collection starts, so a completion
                // raised while StartCollectingLogsProcess runs still reaches it.
                logsDialogVm.OnInfoCollectionCompleted += ViewModel_InfoCollectionCompleted;
                logsDialogVm.StartCollectingLogsProcess();
            }
            MainVM.IsDialogOverlayShown = false;
        }

        /// <summary>
        /// After logs are collected, the folders are rescanned so the new archive appears, and the
        /// tab is picked: the default tab when nothing was found, otherwise the existing-reports
        /// tab.
        /// </summary>
        private void ViewModel_InfoCollectionCompleted(object sender, EventArgs e)
        {
            CollectDiagnosticsData();
            MainVM.LoadedTab = IsDiagnosticsDataAvailable == false ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports;
        }

        /// <summary>
        /// Collects logs with default settings and no dialog, passing null for the dialog. The same
        /// completion handler rescans afterwards.
        /// </summary>
        private void CollectDefaultLogs()
        {
            LogAndDiagnosticsCollectLogsViewModel vm = new LogAndDiagnosticsCollectLogsViewModel(null, MainVM);
            vm.OnInfoCollectionCompleted += ViewModel_InfoCollectionCompleted;
            MainVM.IsPageLoadingVisible = true;
            vm.CollectDefaultLogs();
        }

        /// <summary>
        /// Writes every GlobalSystemData entry through ConfigurationWriter and shows one message
        /// per entry. It returns true if at least one write succeeded. Example: two entries, the
        /// first saved and the second failing, give both messages and true. An empty
        /// GlobalSystemData shows nothing and returns false.
        /// </summary>
        private bool TrySaveReport()
        {
            bool performedSave = false;
            foreach (var item in GlobalSystemData.Instance)
            {
                if (ConfigurationWriter.SaveConfiguration(item.Value, item.Key, out string path))
                {
                    MainVM.ShowMessageBox(UI.Controls.CustomMessageBox.MessageBoxType.Information, "Collection completed", "The collected information can be found in: " + Environment.NewLine + path, "OK");

                    performedSave = true;
                }
                else
                {
                    MainVM.ShowMessageBox(UI.Controls.CustomMessageBox.MessageBoxType.Error, "Collection Failed", "The report could not be saved.", "OK");
                }
            }
            // IsSavedReport follows the result, so after a fully failed save the save prompts
            // still appear.
            IsSavedReport = performedSave;
            return performedSave;
        }

        /// <summary>
        /// The save result is ignored here. The rescan picks up the newly written .mclog file
        /// either way, and the tab is then chosen from what the scan found.
        /// </summary>
        private void PerformSave()
        {
            TrySaveReport();
            CollectDiagnosticsData();
            MainVM.LoadedTab = IsDiagnosticsDataAvailable == false ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports;
        }

        /// <summary>
        /// With unsaved results, a three-button box is shown. Save runs PerformSave. "Don't save"
        /// marks the results saved and switches tab without rescanning. Cancel leaves everything as
        /// it was. With nothing unsaved, the folders are rescanned and the tab is chosen.
        /// </summary>
        private void PerformNavigateBack()
        {
            if (IsSavedReport == false)
            {
                MainVM.IsDialogOverlayShown = true;
                UI.Controls.VideoOSMessageBoxLarge saveReportMessageBox = new UI.Controls.VideoOSMessageBoxLarge(
                    new UI.Controls.MessageEventArgs(
                        "Save diagnostics report", 
                        "There are unsaved diagnostics results. Would you like to save them?", 
                        UI.Controls.MessageBoxIconType.None,
                        new UI.Controls.DialogSettings
                        {
                            AffirmativeButtonText = "Save",
                            NegativeButtonText ="Cancel",
                            FirstAuxiliaryButtonText = "Don't save",
                            DefaultPrimaryButton = UI.Controls.MessageBoxButton.AffirmationButton,
                            AffirmationButtonCommand = new RelayCommand<object>((_) => { PerformSave(); }),
                            FirstAuxiliaryButtonCommand = new RelayCommand<object>((_) => { _isSavedReport = true; MainVM.LoadedTab = IsDiagnosticsDataAvailable == false ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports; })
                        }
                    ));

                saveReportMessageBox.ShowDialog();
                MainVM.IsDialogOverlayShown = false;
            }
            else
            {
                CollectDiagnosticsData();
                MainVM.LoadedTab = IsDiagnosticsDataAvailable == false ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports;
            }
        }

        /// <summary>
        /// Offers configuration (.mclog) and prerequisites (.mpclog) files, starting in the last
        /// opened location. Multiselect is on, but FileName holds only the first selected file, so
        /// only that one is opened.
        /// </summary>
        private void OpenExistingData()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "VideoOS Configuration (*.mclog)|*.mclog|VideoOS Prerequisites (*.mpclog)|*.mpclog",
                FilterIndex = 1,
                InitialDirectory = ConfigurationReader.LastOpenLocation,
                Multiselect = true
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && openFileDialog.FileName != null)
            {
                OpenExistingDataInternal(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Remembers the path for the next open dialog and loads it. GlobalSystemData is reset so
        /// it holds only the entry read from the file. The file's name and last-write time become
        /// the selected report item.
        /// </summary>
        private void OpenExistingDataInternal(string fileName)
        {
            ConfigurationReader.LastOpenLocation = fileName;
            var resultConfiguration = ConfigurationReader.OpenConfiguration(ConfigurationReader.LastOpenLocation);
            GlobalSystemData.Reset();
            GlobalSystemData.Instance.TryAdd(resultConfiguration.Key, resultConfiguration.Value);
            LogFileItem fileItem = new LogFileItem()
            {
                Name = Path.GetFileName(fileName),
                DateTime = File.GetLastWriteTime(fileName)
            };
            SelectedReportItem = fileItem;
            // The extension comparison is exact and case-sensitive. Example: "site.mclog" opens
            // the collected-report tab, while "check.mpclog", and also "site.MCLOG", go to the
            // prerequisites view.
            if (Path.GetExtension(fileName).Equals(".mclog"))
            {
                MainVM.LoadedTab = LogsAndDiagnosticsTab.LogsAndDiagnosticsCollectedReport;
                foreach (KeyValuePair<Site, SystemConfiguration> item in GlobalSystemData.Instance)
                {
                    // Tests come from the loaded file here. Unlike
                    // FindAndDisplaySystemConfiguration, no new TestCollection is attached.
                    DisplayInformation(item.Value);
                }
            }
            else
            {
                // The prerequisites view takes the file name as its header and is marked saved, so
                // it asks no question about this file.
                MainVM.LoadedTab = LogsAndDiagnosticsTab.UpgradePrerequisitesCheckView;
                PrerequisitesViewModel.Header = Path.GetFileName(fileName);
                PrerequisitesViewModel.DisplayPrerequisiteTests();
                PrerequisitesViewModel.IsSaved = true;
            }
            // An opened file counts as saved, so navigating back or closing does not prompt.
            IsSavedReport = true;
        }

        /// <summary>
        /// Asks for confirmation; "No" is the primary button and "Yes" the secondary, and only
        /// Secondary proceeds. logFile must not be null, because its Name is read before the try
        /// block.
        /// </summary>
        private void DeleteLogReportInternal(LogFileItem logFile)
        {
            var dialogResult = MainVM.ShowMessageBox(
                        UI.Controls.CustomMessageBox.MessageBoxType.Warning,
                        "Delete report",
                        "The following file will be deleted permanently:\r\n\r\n" + logFile.Name + "\r\n\r\nDo you want to proceed?",
                        "No", "Yes");

            if (dialogResult.Response != UI.Controls.CustomMessageBox.Response.Secondary)
            {
                return;
            }
            try
            {
                var xmlDoc = new System.Xml.XmlDocument();
                // DiagnosticsPath is tried first. Only when the file is not there are the folders
                // listed in the XML cache file searched, and every file with that name in any of
                // them is deleted.
                string oldFilePath = Path.Combine(IOResources.DiagnosticsPath, logFile.Name);
                if (File.Exists(oldFilePath))
                {
                    File.Delete(oldFilePath);
                }
                else if (File.Exists(IOResources.XmlCacheFile))
                {
                    xmlDoc.Load(IOResources.XmlCacheFile);
                    if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.HasChildNodes)
                    {
                        foreach (System.Xml.XmlNode childNode in xmlDoc.DocumentElement.ChildNodes)
                        {
                            oldFilePath = Path.Combine(childNode.InnerText, logFile.Name);
                            if (File.Exists(oldFilePath))
                            {
                                File.Delete(oldFilePath);
                            }
                        }
                    }
                }

                // The rescan runs even if no file was found to delete. Any exception while loading
                // the cache or deleting skips the rescan and shows the error box instead.
                CollectDiagnosticsData();
                MainVM.LoadedTab = IsDiagnosticsDataAvailable == false ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports;
            }
            catch 
            {
                MainVM.ShowMessageBox(
                        UI.Controls.CustomMessageBox.MessageBoxType.Error,
                        "Failed to delete file",
                        "An error occured while deleting file:\r\n\r\n" + logFile.Name,
                        "OK");
            }
        }

        /// <summary>
        /// Uses the same lookup as deletion: DiagnosticsPath first, then each cached folder.
        /// Explorer's /select switch opens the folder with the file highlighted, and in the
        /// fallback every matching folder opens its own Explorer window.
        /// </summary>
        private void OpenFileLocation(LogFileItem item)
        {
            var xmlDoc = new System.Xml.XmlDocument();
            string path = Path.Combine(IOResources.DiagnosticsPath, item.Name);
            if (File.Exists(path))
            {
                Process.Start("explorer.exe", "/select, " + path);
            }
            else if (File.Exists(IOResources.XmlCacheFile))
            {
                xmlDoc.Load(IOResources.XmlCacheFile);
                if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.HasChildNodes)
                {
                    foreach (System.Xml.XmlNode childNode in xmlDoc.DocumentElement.ChildNodes)
                    {
                        path = Path.Combine(childNode.InnerText, item.Name);
                        if (File.Exists(path))
                        {
                            Process.Start("explorer.exe", "/select, " + path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the file path on the clipboard as a file drop list, so it can be pasted as a
        /// file. In the fallback each match replaces the previous one, so the last matching cached
        /// folder wins.
        /// </summary>
        private void CopyToClipboard(LogFileItem item)
        {
            var xmlDoc = new System.Xml.XmlDocument();
            string path = Path.Combine(IOResources.DiagnosticsPath, item.Name);
            if (File.Exists(path))
            {
                System.Windows.Forms.Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { path });
            }
            else if (File.Exists(IOResources.XmlCacheFile))
            {
                xmlDoc.Load(IOResources.XmlCacheFile);
                if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.HasChildNodes)
                {
                    foreach (System.Xml.XmlNode childNode in xmlDoc.DocumentElement.ChildNodes)
                    {
                        path = Path.Combine(childNode.InnerText, item.Name);
                        if (File.Exists(path))
                        {
                            System.Windows.Forms.Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { path });
                        }
                    }
                }
            }
        }


        #endregion UserInteractions

        #region logFilesRelated

        /// <summary>
        /// Rebuilds both file lists from scratch. The cache file is created first if needed,
        /// because it is loaded right after. Cached folders are scanned with logsOnly true, so only
        /// log archives come from them; reports are taken only from DiagnosticsPath.
        /// </summary>
        internal void CollectDiagnosticsData()
        {
            ReportItems.Clear();
            LogItems.Clear();
            IsDiagnosticsDataAvailable = false;
            MainViewModel.CreateOutputFolderCacheFile();

            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.Load(IOResources.XmlCacheFile);
            if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.HasChildNodes)
            {
                foreach (System.Xml.XmlNode childNode in xmlDoc.DocumentElement.ChildNodes)
                {
                    CollectDataFromPath(childNode.InnerText, true);
                }
            }

            // DiagnosticsPath is scanned last. If that directory does not exist,
            // CollectDataFromPath keeps what the earlier folders found.
            CollectDataFromPath(IOResources.DiagnosticsPath, false);
        }

        /// <summary>
        /// logsOnly decides which kind of file is taken. With false, files ending in ".mclog"
        /// become report rows. With true, ".zip" files whose name contains "diagnostics" or "msc"
        /// in any letter case become log rows. Example: "MSC_Logs.zip" in a cached folder is
        /// listed, but the same file in DiagnosticsPath is ignored.
        /// </summary>
        private void CollectDataFromPath(string path, bool logsOnly)
        {
            if (Managers.IOManager.Instance.VerifyDirectoryExists(path, false))
            {
                // GetFiles returns full paths, so EndsWith tests the end of the path and
                // GetFileName extracts the name that is shown.
                string[] files = Directory.GetFiles(path);
                foreach (var file in files)
                {
                    // EndsWith with a string argument is case-sensitive, so "report.MCLOG" is not
                    // listed.
                    if (file.EndsWith(".mclog") && !logsOnly)
                    {
                        // Report rows get only a delete button. Log rows below also get
                        // open-folder and copy buttons.
                        ReportItems.Add(new LogFileItem
                        {
                            Name = Path.GetFileName(file),
                            DateTime = File.GetLastWriteTime(file),
                            RowButtons = new ObservableCollection<System.Windows.Controls.Button>()
                            {
                                new UI.Controls.VideoOSDataGridRowButtonDelete()
                                {
                                    Command = DeleteLogReportCommand
                                }
                            }
                        });
                    }
                    else if ((Path.GetFileName(file).ToLowerInvariant().Contains("Diagnostics".ToLowerInvariant()) ||
                               Path.GetFileName(file).ToLowerInvariant().Contains("msc".ToLowerInvariant())) &&
                             file.EndsWith(".zip") && logsOnly)
                    {
                        LogItems.Add(new LogFileItem
                        {
                            Name = Path.GetFileName(file),
                            DateTime = File.GetLastWriteTime(file),
                            RowButtons = new ObservableCollection<System.Windows.Controls.Button>()
                            {
                                new UI.Controls.VideoOSDataGridRowButtonFolder
                                {
                                    Margin = new Thickness(0,0,5,0),
                                    Command = OpenFileLocationCommand
                                },
                                new UI.Controls.VideoOSDataGridRowButtonCopy
                                {
                                    Margin = new Thickness(0,0,5,0),
                                    Command = CopyToClipboardCommand
                                },
                                new UI.Controls.VideoOSDataGridRowButtonDelete
                                {
                                    Command = DeleteLogReportCommand
                                }
                            }
                        });
                    }
                }
                // The lists grow across calls in the same scan, so the check covers every folder
                // scanned so far, and the flag is only ever raised here.
                if (ReportItems.Count > 0 || LogItems.Count > 0)
                {
                    IsDiagnosticsDataAvailable = true;
                }
            }
            else
            {
                // When this folder is missing, the flag is recomputed from what earlier folders
                // added, which gives the same result as leaving it.
                IsDiagnosticsDataAvailable = ReportItems.Count > 0 || LogItems.Count > 0;
            }
        }

        #endregion logFilesRelated

        #region backgroundWorker

        /// <summary>
        /// Builds a new worker, token source and threading object for each run, and wires their
        /// events before RunWorkerAsync. The site-information handler is attached before the work
        /// starts, so no result is missed.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            _backgroundWorker = new BackgroundWorker();
            _tokenSource = new CancellationTokenSource();
            _sitesInfoThread = new SystemConfigurationThreading(_tokenSource.Token);
            _sitesInfoThread.OnSiteInformationAvailable += _sitesInfoThread_OnSiteInformationAvailable;
            // A new run: earlier runs' cancel handlers, left when they were not canceled, are dropped.
            UIConsoleManagerService.Instance.GetProgressController().Reset();
            // Subscribed after the Reset, so this run's handler is the one that reacts to a
            // cancel.
            UIConsoleManagerService.Instance.GetProgressController().Canceled += InfoCollection_Canceled;

            _backgroundWorker.DoWork += BackgroundWorkerDoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorkerCompleted;

            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Unsubscribes itself first, so one cancel runs this handler only once. The token is
        /// cancelled first, since that token is what SystemConfigurationThreading was given. The
        /// loop then blocks the calling thread, checking every 500 ms until the worker's
        /// cancellation is no longer pending.
        /// </summary>
        private void InfoCollection_Canceled(object sender, EventArgs e)
        {
            UIConsoleManagerService.Instance.GetProgressController().Canceled -= InfoCollection_Canceled;
            
            try
            {
                _tokenSource.Cancel();
                _backgroundWorker.CancelAsync();
                while (_backgroundWorker.CancellationPending)
                {
                    Thread.Sleep(500);
                }
            }
            catch (Exception)
            {
                // On any exception during cancellation, the worker and threading fields are
                // dropped; the next run creates new ones.
                _backgroundWorker = null;
                _sitesInfoThread = null;
            }
            // Reached after both the normal and the failed path, so the loading indicator is
            // always hidden after a cancel.
            MainVM.IsPageLoadingVisible = false;
        }

        /// <summary>
        /// Called when collected data for a site is ready. It switches to the collected-report tab
        /// and marks the results unsaved, which arms the save prompts. Only the display step goes
        /// through Dispatcher.Invoke, which runs it on the UI thread and waits until it finishes,
        /// because it fills the bound collections.
        /// </summary>
        private void _sitesInfoThread_OnSiteInformationAvailable(object sender, SystemConfigurationThreading.SiteInformationAvailableEventArgs e)
        {
            MainVM.HideLoadingPage();
            SelectedReportItem = null;
            IsSavedReport = false;
            MainVM.LoadedTab = LogsAndDiagnosticsTab.LogsAndDiagnosticsCollectedReport;
            // The site name is copied to a local first, so the lambda captures only that string.
            string siteName = e.SiteName;
            Application.Current.Dispatcher.Invoke(() => FindAndDisplaySystemConfiguration(siteName));
        }
       /// <summary>
       /// LoadInformation catches Exception itself and returns false. BackgroundWorkerCompleted
       /// logs only e.Error and does not read e.Result.
       /// </summary>
       private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = LoadInformation();
            }
            catch (ThreadAbortException)
            {
                //// Operator has pressed ESC/cancel - nothing to log
            }
        }

        /// <summary>
        /// Only errors that escaped DoWork reach here, and they are logged; no UI state changes.
        /// </summary>
        private void BackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Logger.Logger.LogError("Error processing sites: {0}", e.Error);
            }
        }

        /// <summary>
        /// Runs the site collection on the worker thread and reports success with true once Run
        /// returns. A missing file is logged with its name, message and stack trace; any other
        /// exception is logged whole. Both return false.
        /// </summary>
        private bool LoadInformation()
        {
            try
            {
                Logger.Logger.LogInfo("Gathering information...");
                _sitesInfoThread.Run();
                
                return true;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Logger.Logger.LogError("Unable to load file {0}. Exception: {1} Stack trace: {2}", ex.FileName, ex.Message, ex.StackTrace);
                return false;
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Error collecting information: {0}", ex);
                return false;
            }
        }
        #endregion backgroundWorker

        /// <summary>
        /// When the prerequisites view is loaded, its own check decides. Otherwise unsaved results
        /// prompt with three buttons. Save allows closing only if TrySaveReport wrote at least one
        /// file; "Don't save" allows it; Cancel or dismissing the box blocks it.
        /// </summary>
        public bool IsSafeToClose()
        {
            if (MainVM.LoadedTab == LogsAndDiagnosticsTab.UpgradePrerequisitesCheckView)
            {
                return PrerequisitesViewModel.IsSafeToClose();
            }
            if (IsSavedReport == false)
            {
                //Show close dialog
                MessageBoxResult result = MainVM.ShowMessageBox(
                                    UI.Controls.CustomMessageBox.MessageBoxType.Warning,
                                    "Save diagnostics report",
                                    "There are unsaved diagnostics results. Would you like to save them?",
                                    "Save", "Don’t save", "Cancel");
                switch (result.Response)
                {
                    case UI.Controls.CustomMessageBox.Response.Primary:
                        return TrySaveReport();
                    case UI.Controls.CustomMessageBox.Response.Secondary:
                        return true;
                    default:
                        return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Finds the site by name, ignoring case. The site must be present, because the match's
        /// Value is used directly. A new TestCollection is built from
        /// TestManager.Instance.AvailableTests before display, so the listed tests are the
        /// available ones.
        /// </summary>
        public void FindAndDisplaySystemConfiguration(string siteName)
        {
            var result = GlobalSystemData.Instance.FirstOrDefault(x => x.Key.Name.ToLowerInvariant() == siteName.ToLowerInvariant());
            result.Value.TestCollection = new Tools.Core.Collections.TestCollection(TestManager.Instance.AvailableTests);
            DisplayInformation(result.Value);
        }

        /// <summary>
        /// CurrentSystemData is set first, because DisplayTests reads it at the end. Most sections
        /// catch and log their own exceptions, so one bad section leaves the others filled.
        /// DisplayHardwareInformation has no handler, so an exception there leaves every later
        /// section unfilled.
        /// </summary>
        public void DisplayInformation(SystemConfiguration systemData)
        {
            CurrentSystemData = systemData;
            ClearAllReportInformation();
            DisplaySystemInformation(systemData);
            DisplayHardwareInformation(systemData);
            DisplayInstalledVideoOSProducts(systemData);
            DisplayInstalledPatches(systemData);
            DisplayInstalledMIPPlugins(systemData);
            DisplayAvailableServices(systemData);
            DisplayAvailableApplicationPools(systemData);
            DisplayPortInformation(systemData);
            DisplayDriverInformation(systemData);
            DisplayInstalledSecurityProducts(systemData);
            DisplayFirewallPorts(systemData);
            DisplayTests();
        }

        /// <summary>
        /// Clears only the group-box collections. The table collections are cleared by their own
        /// Display methods.
        /// </summary>
        private void ClearAllReportInformation()
        {
            OperatingSystemViewItems.Clear();
            MemoryViewItems.Clear();
            ProcessorViewItems.Clear();
            GPUViewItems.Clear();
            DomainAndUserViewItems.Clear();
            InstalledComponentsViewItems.Clear();
            ComputerSystemProductViewItems.Clear();
            ComputerSystemViewItems.Clear();
            BIOSViewItems.Clear();
            BaseBoardViewItems.Clear();
            LogicalDrivesRowItems.Clear();
            PhysicalDrivesRowItems.Clear();
        }

        /// <summary>
        /// Each group box row is labelled with the second element of the item's key plus a colon.
        /// Only the computer-system rows and the volume name replace an empty value with "N/A".
        /// Logical disks get one expander per DeviceID, and physical disks one per MediaType.
        /// </summary>
        private void DisplayHardwareInformation(SystemConfiguration systemData)
        {
            foreach (var item in systemData.HardwareInformation.ComputerSystemProduct.Items)
            {
                ComputerSystemProductViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = item.Key.Item2 + ":", ValueText = item.Value });
            }
            foreach (var item in systemData.HardwareInformation.ComputerSystem.Items)
            {
                ComputerSystemViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = item.Key.Item2 + ":", ValueText = !string.IsNullOrEmpty(item.Value) ? item.Value : "N/A" });
            }
            foreach (var item in systemData.HardwareInformation.Bios.Items)
            {
                BIOSViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = item.Key.Item2 + ":", ValueText = item.Value });
            }
            foreach (var item in systemData.HardwareInformation.Baseboard.Items)
            {
                BaseBoardViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = item.Key.Item2 + ":", ValueText = item.Value });
            }
            foreach (var item in systemData.HardwareInformation.LogicalDisks)
            {
                LogicalDrivesRowItems.Add(new UI.Controls.VideoOSGroupBoxWithExpanderViewItem
                {
                    ItemHeader = item.DeviceID,
                    GroupBoxViewItems = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>
                        {
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Description:", ValueText = item.Description },
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Free Space:", ValueText = item.FreeSpace},
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Size:", ValueText = item.Size},
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Volume Name:", ValueText = string.IsNullOrEmpty(item.VolumeName) ? "N/A" : item.VolumeName},
                        }
                });
            }
            foreach (var item in systemData.HardwareInformation.Disks)
            {
                PhysicalDrivesRowItems.Add(new UI.Controls.VideoOSGroupBoxWithExpanderViewItem
                {
                    ItemHeader = item.MediaType,
                    GroupBoxViewItems = new ObservableCollection<UI.Controls.VideoOSGroupBoxViewItem>
                        {
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Index:", ValueText = item.Index },
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Interface Type:", ValueText = item.InterfaceType},
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Model:", ValueText = item.Model},
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Partitions:", ValueText = item.Partitions},
                            new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Size:", ValueText = item.Size},
                        }
                });
            }
        }

        /// <summary>
        /// Each called method has its own try block. This outer catch covers reading the properties
        /// of systemData itself, for example when systemData is null.
        /// </summary>
        private void DisplaySystemInformation(SystemConfiguration systemData)
        {
            try
            {
                DisplayOperatingSystemInformation(systemData.OperatingSystem);
                DisplayProcessorInformation(systemData.Processor);
                DisplayGPUInformation(systemData.GraphicsCard);
                DisplayDomainInformation(systemData.Domain);
                DisplayInstalledMicrosoftProducts(systemData.MicrosoftProducts);
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplaySystemInformation. Error {0}", ex);
            }
        }

        /// <summary>
        /// The keys present in OperatingSystemInformation decide which rows appear, and the text
        /// shown comes from the typed properties, not the dictionary values. Rows follow the
        /// dictionary's enumeration order, and the memory keys fill MemoryViewItems instead of the
        /// OS box. The case labels must match the keys exactly.
        /// </summary>
        private void DisplayOperatingSystemInformation(ElementCollections.OperatingSystem operatingSystem)
        {
            try
            {
                if (operatingSystem != null &&
                    operatingSystem.OperatingSystemInformation.Count > 0)
                {
                    foreach (var item in operatingSystem.OperatingSystemInformation)
                    {
                        switch (item.Key)
                        {
                            case "Caption":
                                OperatingSystemViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Version:",
                                    ValueText = operatingSystem.Name
                                });
                                break;

                            case "OSArchitecture":
                                OperatingSystemViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Architecture:",
                                    ValueText = operatingSystem.Architecture
                                });
                                break;

                            case "OSLanguage":
                                OperatingSystemViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "OS Language:",
                                    ValueText = operatingSystem.Language
                                });
                                break;

                            case "TotalVisibleMemorySize":
                                MemoryViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Total:",
                                    ValueText = operatingSystem.TotalMemorySize
                                });
                                break;

                            case "FreePhysicalMemory":
                                MemoryViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Free:",
                                    ValueText = operatingSystem.FreeMemorySize
                                });
                                break;

                            case "MemoryUsed":
                                MemoryViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Used:",
                                    ValueText = operatingSystem.UsedMemorySize
                                });
                                break;

                            case "OSLoalization":
                                OperatingSystemViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Localization:",
                                    ValueText = operatingSystem.OSLocalization
                                });
                                break;

                            default:
                                // Unknown keys are skipped without adding a row.
                                continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayOperatingSystemInformation. Error {0}", ex);
            }
        }

        private void DisplayProcessorInformation(ElementCollections.Processor processor)
        {
            try
            {

                // A null processor adds no rows at all.
                if (processor != null)
                {
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Number of logical processors:", ValueText = processor.NumberOfLogicalProcessors });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "CPU(%):", ValueText = processor.CpuUsage });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Name:", ValueText = processor.Name });

                    // Generation is shown only when a code name is known. Example: code name known
                    // and generation not gives only a Code Name row; code name unknown shows
                    // neither row.
                    if (processor.CodeName != ResourceList.NotAvailable)
                    {
                        if (processor.Generation != ResourceList.NotAvailable)
                        {
                            ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Generation:", ValueText = processor.Generation });
                        }
                        ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Code Name:", ValueText = processor.CodeName });
                    }

                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Last Error:", ValueText = processor.LastError });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Current Speed:", ValueText = processor.Speed });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "No of cores/processors:", ValueText = processor.NumberOfCores });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Enabled cores:", ValueText = processor.NumberOfEnabledCores });
                    ProcessorViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Number of physical processors:", ValueText = processor.PhysicalProcessorCount });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayProcessorInformation. Error {0}", ex);
            }
        }

        private void DisplayGPUInformation(ElementCollections.GraphicsCard card)
        {
            try
            {

                // Follows the same key-gated pattern as the OS section: the presence of a key adds
                // a row built from the matching property of card.
                if (card != null &&
                    card.GraphicsCardInformation.Count > 0)
                {
                    foreach (var item in card.GraphicsCardInformation)
                    {
                        switch (item.Key)
                        {
                            case "Name":
                                GPUViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Name:",
                                    ValueText = card.Name
                                });
                                break;

                            case "AdapterRAM":
                                GPUViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem
                                {
                                    NameText = "Memory:",
                                    ValueText = ValueManager.ConvertToReadableUnitString(double.Parse(card.Ram))
                                });
                                break;

                            case "DriverVersion":
                                GPUViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Driver version:", ValueText = card.DriverVersion });
                                break;

                            case "VideoProcessor":
                                GPUViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Video processor:", ValueText = card.VideoProcessor });
                                break;

                            case "VideoModeDescription":
                                GPUViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Video mode:", ValueText = card.VideoModeDescription });
                                break;

                            default:
                                continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayGPUInformation. Error {0}", ex);
            }
        }

        private void DisplayDomainInformation(ElementCollections.Domain domain)
        {
            try
            {

                // The same key-gated pattern: "Name" here is the machine name, shown under
                // "Machine:".
                if (domain != null && domain.DomainInformation.Count > 0)
                {
                    foreach (var item in domain.DomainInformation)
                    {
                        switch (item.Key)
                        {
                            case "Domain":
                                DomainAndUserViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Domain name:", ValueText = domain.Name });
                                break;

                            case "UserName":
                                DomainAndUserViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Current user:", ValueText = domain.CurrentUser });
                                break;

                            case "Name":
                                DomainAndUserViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Machine:", ValueText = domain.MachineName });
                                break;

                            case "DomainRole":
                                DomainAndUserViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { NameText = "Role:", ValueText = domain.Role });
                                break;

                            default:
                                continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayDomainInformation. Error {0}", ex);
            }
        }

        private void DisplayInstalledMicrosoftProducts(ElementCollections.MicrosoftProducts products)
        {
            try
            {

                // The .NET entries are added before the VC++ entries, although the VC++ list is
                // built first. Rows carry only a value text, taken from each list item's Content.
                var vcpluspluspacks = Managers.ProductManager.CreateListBoxItemListFromProducts(products.VCPlusPlus);
                foreach (var item in Managers.ProductManager.CreateListBoxItemListFromProducts(products.DotNet))
                {
                    InstalledComponentsViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { ValueText = item.Content.ToString() });
                }
                foreach (var item in vcpluspluspacks)
                {
                    InstalledComponentsViewItems.Add(new UI.Controls.VideoOSGroupBoxViewItem { ValueText = item.Content.ToString() });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayInstalledMicrosoftProducts. Error {0}", ex);
            }
        }

        private void DisplayInstalledVideoOSProducts(SystemConfiguration systemData)
        {
            try
            {
                // The license is read before the list is cleared, so if VideoOSProducts is null
                // the exception is thrown before Clear and the previous product list stays.
                SoftwareLicense = systemData.VideoOSProducts.License;
                SoftwareProductItems.Clear();
                foreach (var product in systemData.VideoOSProducts.VideoOSProductsInformation)
                {
                    SoftwareProductItems.Add(new SoftwareProduct
                    {
                        Name = product.Name,
                        Release = product.Release,
                        Version = product.Version
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayInstalledVideoOSProducts. Error {0}", ex);
            }
        }

        private void DisplayInstalledPatches(SystemConfiguration systemConfiguration)
        {
            try
            {
                InstalledPatchItems.Clear();
                // Each patch becomes one row; the patch's Name feeds the Patch column.
                foreach (var patch in systemConfiguration.PatchCollection)
                {
                    InstalledPatchItems.Add(new InstalledPatch
                    {
                        ProductName = patch.ProductName,
                        Patch = patch.Name,
                        Version = patch.Version,
                        InstallDate = patch.InstallDate
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayInstalledPatches. Error {0}", ex);
            }
        }

        private void DisplayInstalledMIPPlugins(SystemConfiguration systemConfiguration)
        {
            try
            {
                InstalledPluginItems.Clear();
                foreach (var plugin in systemConfiguration.MIPPluginCollection)
                {
                    InstalledPluginItems.Add(new InstalledPlugin
                    {
                        PluginName = plugin.Name,
                        Version = plugin.Version,
                        InstallDate = plugin.InstallDate.Date.ToShortDateString()
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayInstalledMIPPlugins. Error {0}", ex);
            }
        }

        private void DisplayAvailableServices(SystemConfiguration systemData)
        {
            try
            {
                AvailableServices.Clear();
                foreach (var service in systemData.VideoOSServices.VideoOSServicesInformation)
                {
                    AvailableServices.Add(new AvailableService
                    {
                        Name = service.Name,
                        Status = service.Status,
                        Condition = service.Condition,
                        StartupType = service.StartMode,
                        LogOnAs = service.LogOnAs
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayAvailableServices. Error {0}", ex);
            }
        }

        private void DisplayAvailableApplicationPools(SystemConfiguration systemData)
        {
            try
            {
                AppPoolItems.Clear();
                foreach (var appPool in systemData.ApplicationPools.ApplicationPoolsInformation)
                {
                    AppPoolItems.Add(new AppPoolInfo
                    {
                        Name = appPool.Name,
                        Identity = appPool.Identity
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayAvailableApplicationPools. Error {0}", ex);
            }
        }

        /// <summary>
        /// Each port entry's Number feeds the Port column, next to its service and protocol.
        /// </summary>
        private void DisplayPortInformation(SystemConfiguration systemData)
        {
            try
            {
                PortInfoItems.Clear();
                foreach (var port in systemData.Ports.PortsInformation)
                {
                    PortInfoItems.Add(new PortInfo
                    {
                        Service = port.Service,
                        Port = port.Number,
                        Protocol = port.Protocol
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayPortInformation. Error {0}", ex);
            }
        }

        private void DisplayInstalledSecurityProducts(SystemConfiguration systemData)
        {
            try
            {
                SecurityProducts.Clear();
                foreach (var securityProduct in systemData.SecurityProducts.SecurityProductList)
                {
                    SecurityProducts.Add(new SecurityProduct
                    {
                        Name = securityProduct.Name,
                        Status = securityProduct.Enabled,
                        UpdateStatus = securityProduct.UpToDate
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayInstalledSecurityProducts. Error {0}", ex);
            }
        }

        private void DisplayFirewallPorts(SystemConfiguration systemData)
        {
            try
            {
                FirewallElements.Clear();
                // The overall firewall state is stored before the per-rule rows are added.
                FirewallEnabled = systemData.FirewallElements.Enabled;

                foreach (var firewall in systemData.FirewallElements.FirewallPortsList)
                {
                    FirewallElements.Add(new FirewallElement
                    {
                        Name = firewall.ApplicationName,
                        Port = firewall.Port,
                        Protocol = firewall.Protocol,
                        IsEnabled = firewall.Enabled.ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayFirewallPorts. Error {0}", ex);
            }
        }

        private void DisplayDriverInformation(SystemConfiguration systemConfiguration)
        {
            try
            {
                DriverInfoItems.Clear();
                foreach (var driver in systemConfiguration.DriverCollection)
                {
                    // Uri feeds the Address column and IDHardware the Hardware ID column.
                    DriverInfoItems.Add(new DriverInfo
                    {
                        Name = driver.Name,
                        Address = driver.Uri,
                        Port = driver.Port,
                        Firmware = driver.Firmware,
                        HardwareId = driver.IDHardware,
                        DriverName = driver.DriverName,
                        DeviceModel = driver.DeviceModel,
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayDriverInformation. Error {0}", ex);
            }
        }

        /// <summary>
        /// Rebuilds the test list and the four chart slices from CurrentSystemData. Prerequisite
        /// tests are left out. The total counts every remaining test, including any status that has
        /// no slice. Example: 12 tests with 7 passed, 2 warnings and 3 failed give "All tests: 12",
        /// "Passed: 7", "Warning: 2", "Failed: 3" and "Failed to execute: 0".
        /// </summary>
        private void DisplayTests()
        {
            try
            {
                ChartResults.Clear();
                // Both lists are cleared first. If CurrentSystemData is still null, the exception
                // is caught below and both lists stay empty.
                TestItems.Clear();
                var tests = CurrentSystemData.TestCollection.Where(t => t.TestType != Enums.TestType.PrerequisiteTest).ToList();

                AllTestsCountText = tests.Count.ToString();
                foreach (var item in tests)
                {
                    TestItems.Add(new TestItem
                    {
                        Name = item.Name,
                        Result = item.Result,
                        Message = item.ResultMessage
                    });
                }
                // Slice names are what a chart click passes to SelectedResults, so they must equal
                // the drop-down case labels. Enum ToString yields "Passed", "Warning" and
                // "Failed".
                ChartResults.Add(new ChartResult
                {
                    Name = Enums.TestStatus.Passed.ToString(),
                    ResultName = string.Format("{0}: {1}", Enums.TestStatus.Passed, tests.Count(t => t.Result == Enums.TestStatus.Passed)),
                    Count = tests.Count(t => t.Result == Enums.TestStatus.Passed)
                });
                ChartResults.Add(new ChartResult
                {
                    Name = Enums.TestStatus.Warning.ToString(),
                    ResultName = string.Format("{0}: {1}", Enums.TestStatus.Warning, tests.Count(t => t.Result == Enums.TestStatus.Warning)),
                    Count = tests.Count(t => t.Result == Enums.TestStatus.Warning)
                });
                ChartResults.Add(new ChartResult
                {
                    Name = Enums.TestStatus.Failed.ToString(),
                    ResultName = string.Format("{0}: {1}", Enums.TestStatus.Failed, tests.Count(t => t.Result == Enums.TestStatus.Failed)),
                    Count = tests.Count(t => t.Result == Enums.TestStatus.Failed)
                });
                // The FailedToRun slice uses the literal "Failed to execute", which is the
                // drop-down label that SelectedResults maps to FailedToRun.
                ChartResults.Add(new ChartResult
                {
                    Name = "Failed to execute",
                    ResultName = "Failed to execute: " + tests.Count(t => t.Result == Enums.TestStatus.FailedToRun),
                    Count = tests.Count(t => t.Result == Enums.TestStatus.FailedToRun)
                });
            }
            catch (Exception ex)
            {
                Logger.Logger.LogError("Unable to run DisplayTests. Error {0}", ex);
            }
        }

        /// <summary>
        /// Filter for TestItemsView. Non-TestItem objects are hidden, and an empty filter shows
        /// every test. Otherwise a test is shown when its Name contains the filter text, ignoring
        /// case with an ordinal comparison. Example: "DISK" matches "Disk space check".
        /// </summary>
        private bool Filter(object item)
        {
            if (!(item is TestItem content))
            {
                return false;
            }
            else if (string.IsNullOrEmpty(FilteredTest))
            {
                return true;
            }
            else
            {
                return !(System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(content.Name, FilteredTest, System.Globalization.CompareOptions.OrdinalIgnoreCase) < 0);
            }
        }

        private string _filteredTest;

        /// <summary>
        /// Set through SearchText. The view is refreshed only on a real change, which applies
        /// Filter again to every test.
        /// </summary>
        public string FilteredTest
        {
            get { return _filteredTest; }
            set
            {
                if (_filteredTest != value)
                {
                    _filteredTest = value;
                    NotifyPropertyChanged(nameof(FilteredTest));
                    TestItemsView?.Refresh();
                }
            }
        }

        /// <summary>
        /// Turns a click on a chart slice into a result selection. The clicked Path's DataContext
        /// is the slice's ChartResult, and its Name goes into a new drop-down item for the
        /// SelectedResults setter. A click off any slice gives null Data, which shows all tests.
        /// The event is marked handled so it does not travel further.
        /// </summary>
        private void OnChartSeriesClickSelectTests(object param)
        {
            var args = param as System.Windows.Input.MouseButtonEventArgs;
            var item = (args?.OriginalSource as System.Windows.Shapes.Path)?.DataContext as ChartResult;
            SelectedResults = new VideoOSDropDownItem { Data = item?.Name };
            if(args != null)
            {
                args.Handled = true;
            }
        }
    }
}

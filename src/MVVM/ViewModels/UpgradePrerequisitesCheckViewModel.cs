/*
 * Backs the upgrade prerequisites page. It offers the product versions newer than the oldest
 * installed product, runs the prerequisite check for the chosen version against the local site on
 * a background thread, and then shows the test results and port availability in tables and charts.
 * The check must fill GlobalSystemData before DisplayPrerequisiteTests reads its first entry, and
 * every display call rebuilds both result lists from that entry. The tables are filtered by search
 * text, result status and component, and clicking a chart slice sets the status filter. An IsSaved
 * flag makes navigating back or closing ask to save a finished, unsaved run.
 */
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.OEM;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.Core.Threading;
using VideoOS.Diagnostics.Tools.Core.Tests;
using VideoOS.Diagnostics.Tool.UI.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    public class UpgradePrerequisitesCheckViewModel : ViewModelBase, ITabViewModel
    {
        /// <summary>
        /// One entry per result status, bound to the prerequisite chart. Name is the key that a
        /// chart click sends to the status filter, and ResultName is the label with its count.
        /// </summary>
        public ObservableCollection<ChartResult> PrerequisiteChartResults { get; set; } = new ObservableCollection<ChartResult>();
        public ObservableCollection<ChartResult> PortTestResults { get; set; } = new ObservableCollection<ChartResult>();
        /// <summary>
        /// Static, so every instance of this view model shares these two lists. The views below
        /// wrap their default collection views, and the status filter works by removing items from
        /// the list itself.
        /// </summary>
        public static ObservableCollection<TestItem> PrerequisiteTestItems { get; set; } = new ObservableCollection<TestItem>();
        public static ObservableCollection<VideoOSPort> PrerequisitePortItems { get; set; } = new ObservableCollection<VideoOSPort>();
        /// <summary>
        /// The constructor sets Filter on these views, so search text, port status and component
        /// filtering happen in the view and leave the underlying lists unchanged.
        /// </summary>
        public ICollectionView PrerequisiteTestItemsView { get; set; } = CollectionViewSource.GetDefaultView(PrerequisiteTestItems);
        public ICollectionView PrerequisitePortItemsView { get; set; } = CollectionViewSource.GetDefaultView(PrerequisitePortItems);
        public ObservableCollection<VideoOSVersion> VideoOsVersionItems { get; set; } = new ObservableCollection<VideoOSVersion>();
        /// <summary>
        /// These strings are the ones Filter compares against: "All" matches every port, "Passed"
        /// keeps available ports and any other value keeps unavailable ones.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> PortDropDownMenuItems { get; set; } = new ObservableCollection<VideoOSDropDownItem>()
        {
            new VideoOSDropDownItem { Data = "All"},
            new VideoOSDropDownItem { Data = "Passed"},
            new VideoOSDropDownItem { Data = "Failed"},
        };
        /// <summary>
        /// "All" comes first, then the description of each VideoOSProcess member in enum order.
        /// Filter checks that the selected text contains a port process's description.
        /// </summary>
        public ObservableCollection<VideoOSDropDownItem> ComponentDropDownMenuItems { get; set; } = new ObservableCollection<VideoOSDropDownItem>(new[] { "All" }.Concat(Enum.GetValues(typeof(VideoOSProcess)).Cast<VideoOSProcess>().Select(process => process.GetDescription())).Select(data => new VideoOSDropDownItem { Data = data }));

        private string _header;
        private SystemConfigurationThreading _sitesInfoThread;
        private CancellationTokenSource _tokenSource;
        private string _prerequisiteTestsCountText;
        private string _portTestsCountText;
        private VideoOSDropDownItem _selectedPrerequisiteResults;
        private string _filteredTest;
        private string _filteredPort;
        private ChartResult _selectedChartResult;
        private string _searchText;
        private string _portSearchText;
        private VideoOSVersion _selectedProductVersion;
        /// <summary>
        /// Starts as true, so leaving the page before any check has run shows no save prompt.
        /// </summary>
        private bool _isSaved = true;

        /// <summary>
        /// Both port filters start at "All", which matches every port. The prerequisite status
        /// selection starts as null, which removes nothing.
        /// </summary>
        private VideoOSDropDownItem _selectedPortStatus = new VideoOSDropDownItem() { Data = "All" };
        private VideoOSDropDownItem _selectedComponent = new VideoOSDropDownItem() { Data = "All" };
        /// <summary>
        /// Cleared by CloseInfoBar and never set back in this class, so a closed bar stays hidden
        /// for the life of this instance.
        /// </summary>
        private bool _productMessageBarVisible = true;

        public UpgradePrerequisitesCheckViewModel(MainViewModel mainViewModel, LogsAndDiagnosticsViewModel ldViewModel)
        {
            MainVM = mainViewModel;
            LdViewModel = ldViewModel;
            // The columns are built first because they look up cell templates through
            // FindResource, which throws when a key is missing.
            InitializeTestTables();

            // Both views use the same Filter method, which tells test rows from port rows by their
            // runtime type.
            PrerequisiteTestItemsView.Filter = Filter;
            PrerequisitePortItemsView.Filter = Filter;

            GetUpgradeVersions();
            // Casts the highest array index (member count minus one) to VideoOSVersion. This is
            // the last member only when the enum values run from zero with no gaps.
            SelectedProductVersion = (VideoOSVersion)Enum.GetValues(typeof(VideoOSVersion)).GetUpperBound(0);

        }

        /// <summary>
        /// Reloads the installed products and fills VideoOsVersionItems with the versions strictly
        /// newer than the oldest install. When nothing is installed, the collection is replaced
        /// with one holding every member.
        /// </summary>
        private void GetUpgradeVersions()
        {
            ProductDetails.LoadInstalledProducts();

            VideoOsVersionItems.Clear();
            if (ProductDetails.InstallProperties.Count > 0)
            {
                // This is the lowest installed version (Min), so versions newer
                // than the oldest installed product are offered.
                Version oldestInstalledVersion = ProductDetails.InstallProperties.Min(ver => Version.Parse(ver.Version.ToString()));
                // Drops build and revision so only Major.Minor is compared.
                oldestInstalledVersion = new Version(oldestInstalledVersion.Major, oldestInstalledVersion.Minor);
                // A single-digit minor is moved into the same scale as the enum names. For
                // example, installed 23.2 becomes 23.21, which matches the value computed for a
                // name ending in 23R2.
                if (oldestInstalledVersion.Minor < 10)
                {
                    oldestInstalledVersion = new Version(oldestInstalledVersion.Major, (oldestInstalledVersion.Minor * 10) + 1);
                }

                // looping through all the values in the enum VideoOSVersion, adding the versions newer than the installed one
                foreach (VideoOSVersion ver in Enum.GetValues(typeof(VideoOSVersion)).Cast<VideoOSVersion>())
                {
                    // Takes the two characters before the first 'R' as the major and the one digit
                    // after it with "1" appended as the minor. A name ending in "24R1" gives
                    // 24.11.
                    Version enumVersion = new Version(int.Parse(ver.ToString().Substring(ver.ToString().IndexOf('R') - 2, 2)), int.Parse(ver.ToString().Substring(ver.ToString().IndexOf('R') + 1, 1) + "1"));

                    // The comparison is strict, so the release matching the oldest install is left
                    // out. With 23.21 installed, 23R2 (23.21) is skipped and 23R3 (23.31) is
                    // offered.
                    if (enumVersion.CompareTo(oldestInstalledVersion) > 0)
                        VideoOsVersionItems.Add(ver);
                }
            }
            else
            {
                // there is no installation found, offer all the versions
                VideoOsVersionItems = new ObservableCollection<VideoOSVersion>(Enum.GetValues(typeof(VideoOSVersion)).Cast<VideoOSVersion>());
            }
        }

        public MainViewModel MainVM { get; set; }

        public LogsAndDiagnosticsViewModel LdViewModel { get; set; }
        public Collection<VideoOSTableColumnBase> TestItemsViewColumns { get; set; }
        public Collection<VideoOSTableColumnBase> PortItemsViewColumns { get; set; }
        /// <summary>
        /// Builds the notice text from the OEM company name, so the wording follows the branding.
        /// </summary>
        public string ProductString => "Make sure that the " + OemManager.Instance.CompanyName + " Diagnostics Tool runs under the same Active Directory user as the VMS.";

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                NotifyPropertyChanged("Header");
            }
        }

        public string PrerequisiteTestsCountText
        {
            get => _prerequisiteTestsCountText;
            set
            {
                // The setter stores the prefix with the value. Setting "5" reads back as "All
                // tests: 5", so writing the getter's value back would repeat the prefix.
                _prerequisiteTestsCountText = "All tests: " + value;
                NotifyPropertyChanged("PrerequisiteTestsCountText");
            }
        }

        public string PortTestsCountText
        {
            get => _portTestsCountText;
            set
            {
                _portTestsCountText = "All tests: " + value;
                NotifyPropertyChanged("PortTestsCountText");
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                NotifyPropertyChanged("SearchText");
                // Entering the text that is already the filter clears it instead. If FilteredTest
                // is "disk" and "disk" is set again, FilteredTest becomes empty and every test
                // shows.
                FilteredTest = FilteredTest != null && FilteredTest.Equals(value) ? string.Empty : value;
            }
        }

        public string PortSearchText
        {
            get => _portSearchText;
            set
            {
                _portSearchText = value;
                NotifyPropertyChanged("PortSearchText");
                FilteredPort = FilteredPort != null && FilteredPort.Equals(value) ? string.Empty : value;
            }
        }

        public ChartResult SelectedChartResult
        {
            get => _selectedChartResult;
            set
            {
                _selectedChartResult = value;
                NotifyPropertyChanged("SelectedChartResult");
            }
        }


        public bool IsSaved
        {
            get => _isSaved;
            set
            {
                _isSaved = value;
                NotifyPropertyChanged("IsSaved");
            }
        }
        public VideoOSVersion SelectedProductVersion
        {
            get => _selectedProductVersion;
            set
            {
                _selectedProductVersion = value;
                NotifyPropertyChanged("SelectedProductVersion");
            }
        }

        public VideoOSDropDownItem SelectedPrerequisiteResults
        {
            get => _selectedPrerequisiteResults;
            set
            {
                _selectedPrerequisiteResults = value;
                NotifyPropertyChanged("SelectedPrerequisiteResults");
                // The list is rebuilt first, because the status filter below removes items from
                // it. Without the rebuild, a second selection could only narrow whatever an
                // earlier one left.
                DisplayPrerequisiteTests();

                // A null selection or null Data, as set when leaving the page or by a slice click
                // without a ChartResult, leaves the full rebuilt list.
                if (SelectedPrerequisiteResults?.Data is null)
                    return;

                // The cases match the chart Name values built in DisplayPrerequisiteTests. Any
                // other text, such as "All", removes nothing.
                switch (SelectedPrerequisiteResults.Data as string)
                {
                    case "Passed":
                        // ToList takes a copy before removing, so the collection is not changed
                        // while it is enumerated. All is used only to call Remove on each item and
                        // stops early only if a Remove returns false.
                        PrerequisiteTestItems.Where(t => t.Result != TestStatus.Passed)
                           .ToList()
                           .All(t => PrerequisiteTestItems.Remove(t));
                        break;
                    case "Failed":
                        PrerequisiteTestItems.Where(t => t.Result != TestStatus.Failed)
                            .ToList()
                            .All(t => PrerequisiteTestItems.Remove(t));
                        break;
                    case "Warning":
                        PrerequisiteTestItems.Where(t => t.Result != TestStatus.Warning)
                            .ToList()
                            .All(t => PrerequisiteTestItems.Remove(t));
                        break;
                    case "Failed to execute":
                        PrerequisiteTestItems.Where(t => t.Result != TestStatus.FailedToRun)
                            .ToList()
                            .All(t => PrerequisiteTestItems.Remove(t));
                        break;
                }
            }
        }

        public VideoOSDropDownItem SelectedPortStatus
        {
            get => _selectedPortStatus;
            set
            {
                _selectedPortStatus = value;
                NotifyPropertyChanged("SelectedPortStatus");
                // Only the view is refreshed, and Filter reads this selection. A null value leaves
                // the view as it was.
                if (_selectedPortStatus != null)
                    PrerequisitePortItemsView?.Refresh();
                }
            }

        public VideoOSDropDownItem SelectedComponent
        {
            get => _selectedComponent;
            set
            {
                _selectedComponent = value;
                NotifyPropertyChanged("SelectedComponent");
                if (_selectedComponent != null)
                    PrerequisitePortItemsView?.Refresh();

            }
        }

        public string FilteredTest
        {
            get => _filteredTest;
            set
            {
                // The view is refreshed only when the text really changes, so repeated equal
                // values cost nothing.
                if (_filteredTest != value)
                {
                    _filteredTest = value;
                    NotifyPropertyChanged("FilteredTest");
                    PrerequisiteTestItemsView?.Refresh();
                }
            }
        }

        public string FilteredPort
        {
            get => _filteredPort;
            set
            {
                if (_filteredPort != value)
                {
                    _filteredPort = value;
                    NotifyPropertyChanged("FilteredPort");
                    PrerequisitePortItemsView?.Refresh();
                }
            }
        }

        public bool ProductMessageBarVisible
        {
            get => _productMessageBarVisible;
            set
            {
                _productMessageBarVisible = value;
                NotifyPropertyChanged("ProductMessageBarVisible");
            }
        }

        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public RelayCommand<object> NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new RelayCommand<object>(param => PerformNavigateBack()));
        public RelayCommand<object> ChartPreviewMouseDownCommand => _chartPreviewMouseDownCommand ?? (_chartPreviewMouseDownCommand = new RelayCommand<object>(OnChartSeriesClickSelectTests));
        public RelayCommand<object> SaveCommand => _saveReportCommand ?? (_saveReportCommand = new RelayCommand<object>(param => SaveResults()));
        public RelayCommand<object> UpgradePrerequisitesCommand => _upgradePrerequisitesCommand ?? (_upgradePrerequisitesCommand = new RelayCommand<object>(param => StartPrerequisitesCheck()));
        public RelayCommand<object> CloseInfoBarCommand => _closeInfoBarCommand ?? (_closeInfoBarCommand = new RelayCommand<object>(param => CloseInfoBar()));

        private RelayCommand<object> _navigateBackCommand;
        private RelayCommand<object> _chartPreviewMouseDownCommand;
        private RelayCommand<object> _saveReportCommand;
        private RelayCommand<object> _upgradePrerequisitesCommand;
        private RelayCommand<object> _closeInfoBarCommand;

        private void CloseInfoBar()
        {
            ProductMessageBarVisible = false;
        }

        /// <summary>
        /// Handles mouse-downs on either chart. A slice's DataContext supplies the status name, and
        /// the enclosing chart's Name decides which filter receives it.
        /// </summary>
        private void OnChartSeriesClickSelectTests(object param)
        {
            var mouseArgs = param as MouseButtonEventArgs;
            // A click whose original source is not a Path, such as the title, legend or background,
            // matches no chart and changes no filter.
            var path = mouseArgs?.OriginalSource as Path;
            // A Path with no ChartResult context gives a null Data, which the filters treat as
            // showing everything.
            var chartResult = path?.DataContext as ChartResult;
            switch (path?.FindAncestor<System.Windows.Controls.DataVisualization.Charting.Chart>()?.Name)
            {
                case "PrerequisiteTestsChart":
                    // Goes through the property setter, so the test list is rebuilt and then
                    // trimmed to the clicked status.
                    SelectedPrerequisiteResults = new VideoOSDropDownItem() { Data = chartResult?.Name };
                    break;
                case "PortTestsChart":
                    // Port slice names are "Passed" or "Failed", which Filter maps to available
                    // and unavailable ports.
                    SelectedPortStatus = new VideoOSDropDownItem() { Data = chartResult?.Name };
                    break;
            }

            // Marks the event handled even when no chart matched, so the mouse-down is not routed
            // on to other handlers.
            if (mouseArgs != null)
                mouseArgs.Handled = true;
        }

        /// <summary>
        /// Sets up the column definitions for both tables. Each ItemDataPropertyName must match a
        /// property of TestItem or VideoOSPort, and each template key must exist in the resource
        /// holder.
        /// </summary>
        private void InitializeTestTables()
        {
            TestItemsViewColumns = new ObservableCollection<VideoOSTableColumnBase>
            {
                new VideoOSTableTemplateColumn
                {
                    // The star width on the Result column makes it take whatever width the Name
                    // column leaves.
                    Header = "Name",
                    ItemDataPropertyName = "Name",
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("TestNameCellTemplate"),
                    IsSortable = true,
                },
                new VideoOSTableTemplateColumn
                {
                    Header = "Result",
                    ItemDataPropertyName = "Message",
                    CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("ExpanderWithSearchCellTemplate"),
                    IsSortable = true,
                    Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.Star)
                },
            };

            PortItemsViewColumns = new ObservableCollection<VideoOSTableColumnBase>
            {
                new VideoOSTableTemplateColumn
                {
                    // Ports start sorted by number in ascending order.
                    Header = "Port",
                    ItemDataPropertyName = "Port",
                    CellTemplate = (DataTemplate) ControlManager.ResourceHolderUserControl.FindResource("PortResultCellTemplate"),
                    IsSortable = true,
                    PrimarySortDirection = VideoOSTable.SortDirections.Ascending,
                },
                new VideoOSTableTemplateColumn
                {
                    Header = "Process",
                    ItemDataPropertyName = "Process",
                    CellTemplate = (DataTemplate) ControlManager.ResourceHolderUserControl.FindResource("TextBlockBody1CellTemplate"),
                    IsSortable = true
                },
                new VideoOSTableTemplateColumn
                {
                    Header = "Current Process",
                    ItemDataPropertyName = "CurrentProcess",
                    CellTemplate = (DataTemplate) ControlManager.ResourceHolderUserControl.FindResource("TextBlockBody1CellTemplate"),
                    IsSortable = true
                }
            };
        }

        /// <summary>
        /// Rebuilds the port list and charts, then the test list and the four status slices, from
        /// the first GlobalSystemData entry. Any exception is logged, and the lists are left as far
        /// as the rebuild got.
        /// </summary>
        internal void DisplayPrerequisiteTests()
        {
            try
            {
                // Ports go first, so their list and chart are refreshed even if reading the tests
                // below fails.
                DisplayPrerequisitePortTests();
                PrerequisiteChartResults.Clear();
                PrerequisiteTestItems.Clear();
                // Reads the first entry in the store. DoWork clears it and adds only the local
                // site before the check runs.
                var tests = GlobalSystemData.Instance.FirstOrDefault().Value.TestCollection.Where(t => t.TestType == TestType.PrerequisiteTest).ToList();
                // The total counts every prerequisite test, including any whose status falls
                // outside the four slices below.
                PrerequisiteTestsCountText = tests.Count.ToString();

                foreach (TestBase test in tests)
                {
                    PrerequisiteTestItems.Add(new TestItem()
                    {
                        Name = test.Name,
                        Result = test.Result,
                        Message = test.ResultMessage
                    });
                }

                // All four slices are added even when their count is zero, always in the order
                // Passed, Failed, Warning, Failed to execute. Their Name values are the keys
                // handled by the status switch.
                PrerequisiteChartResults.Add(new ChartResult()
                {
                    Name = TestStatus.Passed.ToString(),
                    ResultName = $"{TestStatus.Passed}: {tests.Count(t => t.Result == TestStatus.Passed)}",
                    Count = tests.Count(t => t.Result == TestStatus.Passed)
                });

                PrerequisiteChartResults.Add(new ChartResult()
                {
                    Name = TestStatus.Failed.ToString(),
                    ResultName = $"{TestStatus.Failed}: {tests.Count(t => t.Result == TestStatus.Failed)}",
                    Count = tests.Count(t => t.Result == TestStatus.Failed)
                });

                PrerequisiteChartResults.Add(new ChartResult()
                {
                    Name = TestStatus.Warning.ToString(),
                    ResultName = $"{TestStatus.Warning}: {tests.Count(t => t.Result == TestStatus.Warning)}",
                    Count = tests.Count(t => t.Result == TestStatus.Warning)
                });

                // FailedToRun is shown under the name "Failed to execute", and that exact string
                // is what the status switch matches.
                PrerequisiteChartResults.Add(new ChartResult()
                {
                    Name = "Failed to execute",
                    ResultName = $"Failed to execute: {tests.Count(t => t.Result == TestStatus.FailedToRun)}",
                    Count = tests.Count(t => t.Result == TestStatus.FailedToRun)
                });
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to run DisplayPrerequisiteTests. Error {0}", ex);
            }
        }

        /// <summary>
        /// Copies the results of the first AvailablePortsTest into the port list and builds a
        /// two-slice chart from the copies.
        /// </summary>
        private void DisplayPrerequisitePortTests()
        {
            PrerequisitePortItems.Clear();
            PortTestResults.Clear();
            if (PrerequisiteTestItems != null)
            {
                // Only the first test of this type is used. With no such test, the list stays
                // empty and both slices show zero.
                TestBase availablePortsTest = GlobalSystemData.Instance.FirstOrDefault().Value.TestCollection.FirstOrDefault(x => x is AvailablePortsTest);

                // PortTestsCountText is updated only when results are present, otherwise it keeps
                // its earlier text.
                if (availablePortsTest?.ResultData is AvailablePortsResults)
                {
                    var availablePorts = availablePortsTest?.ResultData as AvailablePortsResults;
                    if (availablePorts != null)
                    {
                        foreach (VideoOSPort item in availablePorts)
                        {
                            // Each port is copied into a new object, so the table rows are
                            // separate from the test's own result objects.
                            PrerequisitePortItems.Add(new VideoOSPort()
                            {
                                Port = item.Port,
                                Process = item.Process,
                                CurrentProcess = item.CurrentProcess,
                                Available = item.Available
                            });
                        }
                    }
                    PortTestsCountText = PrerequisitePortItems.Count.ToString();
                }
            }

            // The slices count the whole list, not the filtered view. For example, 10 ports with 8
            // available give "Passed: 8" and "Failed: 2".
            PortTestResults.Add(new ChartResult()
            {
                Name = TestStatus.Passed.ToString(),
                ResultName = $"{TestStatus.Passed}: {PrerequisitePortItems.Count(t => t.Available)}",
                Count = PrerequisitePortItems.Count(t => t.Available)
            });

            PortTestResults.Add(new ChartResult()
            {
                Name = TestStatus.Failed.ToString(),
                ResultName = $"{TestStatus.Failed}: {PrerequisitePortItems.Count(t => !t.Available)}",
                Count = PrerequisitePortItems.Count(t => !t.Available)
            });
        }

        /// <summary>
        /// Runs from the check command: it closes the version dialog, shows the loading page and
        /// awaits DoWork on a worker thread. It opens the results tab only when the run was not
        /// canceled.
        /// </summary>
        private async void StartPrerequisitesCheck()
        {
            Header = ResourceList.PrerequisitesPageInitialHeader;
            // The version dialog is closed before the run because SelectedProductVersion, which it
            // sets, is read by DoWork.
            LdViewModel.PrerequisitesProductVersionDialog.Close();

            MainVM.LoadingPageMessage = "Upgrade check is running ...";
            MainVM.IsPageLoadingVisible = true;

            try
            {
                // Exceptions other than ThreadAbortException come out of DoWork here and are
                // logged by the catch below.
                await Task.Run(DoWork);
                // Reads the source that DoWork created for this run. After a cancel, the loading
                // page closes but the tab does not change.
                if (!_tokenSource.IsCancellationRequested)
                    MainVM.LoadedTab = LogsAndDiagnosticsTab.UpgradePrerequisitesCheckView;
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception: {0}", ex);
            }
            finally
            {
                // The source is disposed after every run, and the next run creates a new one.
                _tokenSource?.Dispose();
                MainVM.IsPageLoadingVisible = false;
            }
            // Set even after a failed or canceled run, so leaving the page afterwards asks whether
            // to save.
            IsSaved = false;
        }

        /// <summary>
        /// Runs when the progress controller reports a cancel. It unsubscribes itself first, so one
        /// run reacts to a cancel only once.
        /// </summary>
        private void InfoCollection_Canceled(object sender, EventArgs e)
        {
            UIConsoleManagerService.Instance.GetProgressController().Canceled -= InfoCollection_Canceled;
            MainVM.LoadingPageMessage = "Canceling ...";

            try
            {
                // Errors from Cancel, such as a source that is already disposed, are logged rather
                // than thrown out to the progress controller.
                _tokenSource.Cancel();
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It resets the system data to just the local site, runs the
        /// check for the selected version and blocks until it returns, then hands the display step
        /// to the UI thread.
        /// </summary>
        private void DoWork()
        {
            try
            {
                // Clears the store before adding the local site, so later FirstOrDefault lookups
                // read this run's configuration.
                GlobalSystemData.Instance.Clear();
                GlobalSystemData.Instance.TryAdd(LdViewModel.LocalSite, new SystemConfiguration(LdViewModel.LocalSite.Name));

                // The token source exists before the cancel handler is attached, so a cancel
                // always has a source to signal.
                _tokenSource = new CancellationTokenSource();
                _sitesInfoThread = new SystemConfigurationThreading(_tokenSource.Token);

                // A new run: earlier runs' cancel handlers, left when they were not canceled, are dropped.
                UIConsoleManagerService.Instance.GetProgressController().Reset();
                // Subscribed after Reset, so only this run's handler is attached.
                UIConsoleManagerService.Instance.GetProgressController().Canceled += InfoCollection_Canceled;

                _sitesInfoThread.RunPrerequisitesCheck(SelectedProductVersion);

                // DisplayPrerequisiteTests changes collections bound to the UI, so it is invoked
                // on the dispatcher and this thread waits for it.
                System.Windows.Application.Current.Dispatcher.Invoke(DisplayPrerequisiteTests);
            }
            catch (ThreadAbortException ex)
            {
                Logger.LogError("Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Leaves the results page. If the results are unsaved, the user chooses between saving,
        /// discarding, or staying on the page.
        /// </summary>
        private void PerformNavigateBack()
        {
            if (!IsSaved)
                switch (MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Save prerequisite tests report", "There are unsaved prerequisite test results. Would you like to save them?", new string[] { "Save", "Don’t save", "Cancel" }).Response)
                {
                    // Saving leaves the page only when the save succeeded. A failed save returns
                    // here and keeps the results.
                    case CustomMessageBox.Response.Primary:
                        PerformSave();

                        // After a successful save, LdViewModel.CollectDiagnosticsData is called
                        // before the tab changes.
                        if (IsSaved)
                            LdViewModel.CollectDiagnosticsData();
                        else
                            return;
                        break;
                    // Marking the results saved stops the prompt from appearing again for this
                    // run.
                    case CustomMessageBox.Response.Secondary:
                        IsSaved = true;
                        break;
                    // Close, Auxiliary and any other response keep the user on the page.
                    case CustomMessageBox.Response.Close:
                    case CustomMessageBox.Response.Auxiliary:
                    default:
                        return;
                }

            // Goes to the existing-reports tab when diagnostics data is available, otherwise to
            // the default tab.
            MainVM.LoadedTab = !LdViewModel.IsDiagnosticsDataAvailable ? LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault : LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports;

            // Resets the port filters to "All" through their setters, which refresh the port view.
            SelectedComponent = new VideoOSDropDownItem() { Data = "All" };
            SelectedPortStatus = new VideoOSDropDownItem() { Data = "All" };
            // Setting null rebuilds the test list with no status removed, so the next visit starts
            // unfiltered.
            SelectedPrerequisiteResults = null;
        }

        private string _testString = "Test String";
        public string TestString
        {
            get => _testString;
            set
            {
                _testString = value;
                NotifyPropertyChanged("TestString");
            }
        }

        /// <summary>
        /// Does nothing when already saved, so clicking Save again does not write a second report.
        /// </summary>
        private void SaveResults()
        {
            if (IsSaved)
                return;
            PerformSave();
        }

        private void PerformSave()
        {
            // The flag stays false while the save runs and ends up holding the save's outcome.
            IsSaved = false;
            // Saves the first GlobalSystemData entry. On success, saveResult holds the written
            // path, which is shown in full and reduced to its file name for the header.
            var success = ConfigurationWriter.SavePrerequisites(GlobalSystemData.Instance.FirstOrDefault().Value, out var saveResult);
            if (success)
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Information, "Collection completed", "The collected information can be found in: " + Environment.NewLine + saveResult, new string[] { "OK" });
                Header = System.IO.Path.GetFileName(saveResult);
            }
            else
            {
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Error, "Collection Failed", "The report could not be saved.", "OK");
            }
            // The callers read this flag to decide whether to leave the page or allow closing.
            IsSaved = success;
        }

        /// <summary>
        /// The predicate shared by both collection views. Tests are matched on their name only, and
        /// ports must pass the port text, status and component checks together.
        /// </summary>
        private bool Filter(object item)
        {
            bool testNameMatch;
            bool portStatusMatch;
            bool portComponentMatch;

            switch (item)
            {
                case TestItem testItem:
                    // A case-insensitive substring match, so "disk" finds any test name containing
                    // "Disk".
                    if (!string.IsNullOrEmpty(FilteredTest))
                        return CultureInfo.CurrentCulture.CompareInfo.IndexOf(testItem.Name, FilteredTest, CompareOptions.OrdinalIgnoreCase) >= 0;
                    return true;

                case VideoOSPort portItem:

                    // The port number is matched as text, so "80" matches 80, 8080 and 1808.
                    if (!string.IsNullOrEmpty(FilteredPort))
                        testNameMatch = CultureInfo.CurrentCulture.CompareInfo.IndexOf(portItem.Port.ToString(), FilteredPort, CompareOptions.OrdinalIgnoreCase) >= 0;
                    else
                        testNameMatch = true;

                    // Null or "All" matches every port. Otherwise availability must equal whether
                    // the selection is "Passed", so "Failed" keeps only unavailable ports.
                    portStatusMatch = SelectedPortStatus?.Data is null || SelectedPortStatus.Data.Equals("All") || portItem.Available == SelectedPortStatus.Data.Equals("Passed");

                    // Contains is used, so a port is kept when its process's description appears
                    // anywhere in the selected text.
                    portComponentMatch = SelectedComponent?.Data is null || SelectedComponent.Data.ToString().Equals("All") || SelectedComponent.Data.ToString().Contains(portItem.Process.GetDescription());

                    return testNameMatch && portStatusMatch && portComponentMatch;
            }
            // Items of any other type are hidden.
            return false;
        }

        /// <summary>
        /// Returns whether closing may go ahead. Unsaved results prompt the user: Save allows
        /// closing only if it succeeds, Don't save allows it without marking the results saved, and
        /// anything else blocks closing.
        /// </summary>
        public bool IsSafeToClose()
        {
            if (!IsSaved)
                switch (MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning,
                            "Save prerequisite tests report",
                            "There are unsaved prerequisite test results. Would you like to save them?",
                            new string[] { "Save", "Don’t save", "Cancel" }).Response)
                {
                    // The result of PerformSave decides whether closing goes ahead.
                    case CustomMessageBox.Response.Primary:
                        PerformSave();
                        return IsSaved;

                    // Unlike navigating back, IsSaved is left false here.
                    case CustomMessageBox.Response.Secondary:
                        return true;

                    // Auxiliary and any other response fall to default and block closing as well.
                    case CustomMessageBox.Response.Close:
                    default:
                        return false;
                }
            return true;
        }
    }
}

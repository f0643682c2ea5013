/*
 * View model of the main window: it builds the tab view models, takes the window title and logo
 * from the OEM manager, and chooses which Logs and Diagnostics page opens first. Progress events
 * from the shared ProgressController update the loading overlay's texts, and ShowLoadingPage,
 * HideLoadingPage and ShowMessageBox switch the flags the view binds to while work or a modal
 * dialog runs. The closing and tab-switching commands ask the tab view models' IsSafeToClose and
 * cancel the event when a tab refuses. Each property raises NotifyPropertyChanged with a literal
 * name, so renaming a property also means changing that string.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using VideoOS.Diagnostics.Tool.MVVM.Views;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Logging;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.OEM;
using VideoOS.Diagnostics.Tools.Core.Resources;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using static VideoOS.Diagnostics.Tool.UI.Controls.CustomMessageBox;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Diagnostics.Tool.MVVM.ViewModels;
using VideoOS.Diagnostics.Tools.Core.Threading;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.MVVM
{
    public class MainViewModel : ViewModelBase
    {
        #region Private Fields

        private BitmapImage _companyImage;
        /// <summary>
        /// Which Logs and Diagnostics page is shown; the constructor sets it before the view binds.
        /// </summary>
        private LogsAndDiagnosticsTab _loadedTab;
        private DebugMonitorPage _debugMonitorLoadedPage;
        private bool _isPageLoadingVisible;
        private bool _isDialogOverlayShown;
        private string _loadingPageMessage;
        private string _loadingPageSubMessage;
        private VideoOSWindow _window;
        private bool _SqlSearchProductNotFound;
        private bool _LogLevelsProductNotFound;
        private string _MainWindowTitle;
        private ITabViewModel _SelectedTabItem;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// The child view models receive this instance; TabItems holds five entries, and the first
        /// three members of the list are also kept in properties.
        /// </summary>
        public MainViewModel(VideoOSWindow window)
        {
            _window = window;

            LogsDiagnosticsViewModel = new LogsAndDiagnosticsViewModel(this);
            DebugMonitorViewModel = new DebugMonitorViewModel(this);
            AboutViewModel = new AboutViewModel();

            // ClosingCommand iterates this collection, so any tab added here takes part in the
            // close check.
            TabItems = new ObservableCollection<ITabViewModel>()
            {
                LogsDiagnosticsViewModel,
                DebugMonitorViewModel,
                new SQLSearchViewModel(this),
                new LogLevelsViewModel(this),
                AboutViewModel
            };

            SetOEMAttributes();

            // Opens on the existing-reports page when diagnostics data is already present,
            // otherwise on the default page; the loop below can still override this.
            LoadedTab = LogsDiagnosticsViewModel.IsDiagnosticsDataAvailable ? LogsAndDiagnosticsTab.LogsAndDiagnosticsExistingReports : LogsAndDiagnosticsTab.LogsAndDiagnosticsDefault;
            SelectedTabItem = LogsDiagnosticsViewModel;
            // A report given on the command line is already loaded: open on it, as opening a
            // saved report does.
            foreach (var item in GlobalSystemData.Instance)
            {
                // With an empty GlobalSystemData the page chosen above stays; each entry sets the
                // collected-report page and is passed to DisplayInformation in turn.
                LoadedTab = LogsAndDiagnosticsTab.LogsAndDiagnosticsCollectedReport;
                LogsDiagnosticsViewModel.DisplayInformation(item.Value);
            }

            // Progress reported through the ProgressController singleton reaches
            // LoadingPage_OnProgressChanged, which rewrites both loading texts.
            ProgressController.Instance.OnProgressChanged += LoadingPage_OnProgressChanged;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// These three are assigned once in the constructor and are the same instances placed in
        /// TabItems.
        /// </summary>
        public LogsAndDiagnosticsViewModel LogsDiagnosticsViewModel { get; set; }
        public DebugMonitorViewModel DebugMonitorViewModel { get; set; }
        public AboutViewModel AboutViewModel { get; set; }
        public ObservableCollection<ITabViewModel> TabItems { get; set; }
        public BitmapImage CompanyLogoWithName
        {
            get { return _companyImage; }
            // The string must match the property name exactly, or bindings on this property will
            // not refresh.
            set { _companyImage = value; NotifyPropertyChanged("CompanyLogoWithName"); }
        }

        public LogsAndDiagnosticsTab LoadedTab
        {
            get { return _loadedTab; }
            set { _loadedTab = value; NotifyPropertyChanged("LoadedTab"); }
        }

        /// <summary>
        /// Driven by ShowLoadingPage and HideLoadingPage.
        /// </summary>
        public bool IsPageLoadingVisible
        {
            get { return _isPageLoadingVisible; }
            set { _isPageLoadingVisible = value; NotifyPropertyChanged("IsPageLoadingVisible"); }
        }

        /// <summary>
        /// True only while ShowMessageBox has its modal dialog open.
        /// </summary>
        public bool IsDialogOverlayShown
        {
            get { return _isDialogOverlayShown; }
            set { _isDialogOverlayShown = value; NotifyPropertyChanged("IsDialogOverlayShown"); }
        }

        public DebugMonitorPage DebugMonitorLoadedPage
        {
            get { return _debugMonitorLoadedPage; }
            set { _debugMonitorLoadedPage = value; NotifyPropertyChanged("DebugMonitorLoadedPage"); }
        }

        /// <summary>
        /// Set by ShowLoadingPage and then replaced by each progress event's title.
        /// </summary>
        public string LoadingPageMessage
        {
            get { return _loadingPageMessage; }
            set { _loadingPageMessage = value; NotifyPropertyChanged("LoadingPageMessage"); }
        }

        /// <summary>
        /// Written only by progress events; ShowLoadingPage leaves its previous value in place.
        /// </summary>
        public string LoadingPageSubMessage
        {
            get { return _loadingPageSubMessage; }
            set { _loadingPageSubMessage = value; NotifyPropertyChanged("LoadingPageSubMessage"); }
        }

        public bool SqlSearchProductNotFound
        {
            get { return _SqlSearchProductNotFound; }
            set { _SqlSearchProductNotFound = value; NotifyPropertyChanged("SqlSearchProductNotFound"); }
        }

        public bool LogLevelsProductNotFound
        {
            get { return _LogLevelsProductNotFound; }
            set { _LogLevelsProductNotFound = value; NotifyPropertyChanged("LogLevelsProductNotFound"); }
        }

        /// <summary>
        /// Built in SetOEMAttributes from the OEM company name.
        /// </summary>
        public string MainWindowTitle
        {
            get { return _MainWindowTitle; }
            set { _MainWindowTitle = value; NotifyPropertyChanged("MainWindowTitle"); }
        }

        #endregion Public Properties

        #region Static Methods

        /// <summary>
        /// Only when the cache file does not exist does this build a LogsOutputPaths root with two
        /// path entries, the diagnostics path first and then the desktop, and save it. If the file
        /// exists, the returned XmlDocument is empty, because the file is not loaded here.
        /// </summary>
        internal static XmlDocument CreateOutputFolderCacheFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            if (!File.Exists(IOResources.XmlCacheFile))
            {
                XmlNode paths = xmlDoc.CreateElement("LogsOutputPaths");
                xmlDoc.AppendChild(paths);
                XmlNode path1 = xmlDoc.CreateElement("path");
                path1.InnerText = IOResources.DiagnosticsPath;
                xmlDoc.DocumentElement?.AppendChild(path1);
                XmlNode path2 = xmlDoc.CreateElement("path");
                path2.InnerText = IOResources.Desktop;
                xmlDoc.DocumentElement?.AppendChild(path2);
                // Exceptions from Save, such as an unwritable target folder, are not caught here
                // and reach the caller.
                xmlDoc.Save(IOResources.XmlCacheFile);
            }
            return xmlDoc;
        }

        #endregion Static Methods


        #region Commands

        #region Closing Window Command

        private RelayCommand<object> _ClosingCommand;
        public RelayCommand<object> ClosingCommand
        {
            get
            {
                // The command is created on the first get and the same instance is reused
                // afterwards.
                return _ClosingCommand ?? (_ClosingCommand = new RelayCommand<object>((param) =>
                {
                    // The parameter must be the CancelEventArgs of the window's closing event; any
                    // other argument leaves e null.
                    CancelEventArgs e = param as CancelEventArgs;
                    bool closingWindow = true;
                    foreach (var tab in TabItems)
                    {
                        // The non-short-circuit &= calls IsSafeToClose on every tab even after one
                        // refuses; for example, results true, false, true give false, so Cancel
                        // becomes true.
                        closingWindow &= tab.IsSafeToClose();
                    }
                    e.Cancel = !closingWindow;
                }));
            }
        }
        #endregion
        #region TabControl Selection Changing Command

        /// <summary>
        /// Set to the Logs and Diagnostics view model in the constructor, so it is not null when
        /// the commands first run.
        /// </summary>
        public ITabViewModel SelectedTabItem
        {
            get { return _SelectedTabItem; }
            set
            {
                _SelectedTabItem = value;
                NotifyPropertyChanged("SelectedTabItem");
            }
        }

        private RelayCommand<object> _TabControlSelectionChangingCommand;
        public RelayCommand<object> TabControlSelectionChangingCommand
        {
            get
            {
                // Handles two event kinds: mouse clicks that may select another tab, and arrow
                // keys that move along the tab strip.
                return _TabControlSelectionChangingCommand ?? (_TabControlSelectionChangingCommand = new RelayCommand<object>((param) =>
                {
                    if (param is MouseButtonEventArgs)
                    {
                        MouseButtonEventArgs e = param as MouseButtonEventArgs;

                        FrameworkElement originalSender = e.OriginalSource as FrameworkElement;
                        // A click counts as a switch only when the clicked element's DataContext
                        // is not the selected tab's view model, so clicks inside the current tab
                        // pass through.
                        if (originalSender != null && originalSender.DataContext != SelectedTabItem)
                        {
                            if (!SelectedTabItem.IsSafeToClose())
                            {
                                // Marking the routed event handled stops the click, so the current
                                // tab stays selected.
                                e.Handled = true;
                                return;
                            }
                            // Walks up through templated parents, or the visual parent of an element
                            // that has none, until it reaches the TabItem that owns the clicked element.
                            while (originalSender != null && !(originalSender.TemplatedParent is TabItem))
                                originalSender = VisualTreeHelper.GetParent(originalSender.TemplatedParent ?? originalSender) as FrameworkElement;
                            (originalSender?.TemplatedParent as TabItem)?.Focus();
                        }
                    }
                    else if (param is KeyEventArgs)
                    {
                        KeyEventArgs e = param as KeyEventArgs;

                        FrameworkElement originalSender = e.OriginalSource as FrameworkElement;
                        // Only arrows along the strip's direction count, Up/Down on vertical tab
                        // items and Left/Right on horizontal ones; other keys pass untouched.
                        if ((originalSender is VideoOSVerticalSimpleTabItem && (e.Key == Key.Up || e.Key == Key.Down)) ||
                            (originalSender is VideoOSHorizontalSimpleTabItem && (e.Key == Key.Left || e.Key == Key.Right)))
                        {
                            if (!SelectedTabItem.IsSafeToClose())
                            {
                                e.Handled = true;
                                return;
                            }
                            // Once the current tab agrees to close, focus moves to the tab item
                            // that received the key.
                            originalSender.Focus();
                        }
                    }
                }));
            }
        }
        #endregion
        #region Loading Page Cancel Command
        private RelayCommand<object> _LoadingPageCancelCommand;
        public RelayCommand<object> LoadingPageCancelCommand
        {
            get
            {
                return _LoadingPageCancelCommand ?? (_LoadingPageCancelCommand = new RelayCommand<object>((param) =>
                {
                    // Cancels through the shared ProgressController; this view model only forwards
                    // the request.
                    VideoOS.Diagnostics.Tools.Core.Threading.ProgressController.Instance.Cancel();
                }));
            }
        }
        #endregion
        #endregion
        #region Public Methods

        /// <summary>
        /// The message is set before the overlay becomes visible, so it never shows stale text.
        /// </summary>
        public void ShowLoadingPage(string message)
        {
            LoadingPageMessage = message;
            IsPageLoadingVisible = true;
        }

        public void HideLoadingPage()
        {
            // Only visibility changes; both message texts keep their last values until they are
            // set again.
            IsPageLoadingVisible = false;
        }

        /// <summary>
        /// The overlay flag is raised around the blocking ShowDialog call, with the application's
        /// main window as owner. The result pairs the dialog's return value with the box's
        /// MessageResponse.
        /// </summary>
        public MessageBoxResult ShowMessageBox(MessageBoxType messageType, string title, string message, params string[] buttonsText)
        {
            IsDialogOverlayShown = true;
            var messageBox = new CustomMessageBox(Application.Current.MainWindow, messageType, title, message, buttonsText);

            var dialogresult = messageBox.ShowDialog();
            IsDialogOverlayShown = false;


            return new MessageBoxResult() { DialogResult = dialogresult, Response = messageBox.MessageResponse };
        }



        #endregion Public Methods

        #region Private Methods

        private void LoadingPage_OnProgressChanged(object sender, ProgressEventArgs e)
        {
            // Title and subtitle are copied as they arrive, replacing whatever ShowLoadingPage
            // set.
            LoadingPageMessage = e.ProgressTitle;
            LoadingPageSubMessage = e.ProgressSubTitle;
        }

        private void SetOEMAttributes()
        {
            var companyName = OemManager.Instance.CompanyName;
            // For a company name of Name the title becomes "Name Diagnostics Tool"; a null name
            // gives " Diagnostics Tool".
            MainWindowTitle = companyName + " Diagnostics Tool";
            CompanyLogoWithName = OemManager.Instance.CompanyLogoWithName;
        }
        #endregion Private Methods
    }
}

/*
 * Drives a tab that searches the installed product databases for a text and shows each matched
 * schema, table, column and value. Setup happens only when a management, event or log server is
 * installed. A search copies SearchTextHighlight into SearchText and runs a background worker that
 * queries the management server and IDP, or else the event server, and then the log server; the
 * completion handler merges successful rows into SearchResults and picks offline flags, a
 * reconnect prompt or error boxes. Reconnect runs a second worker that only tests the management
 * server connection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static VideoOS.Diagnostics.Tool.UI.Controls.CustomMessageBox;
using VideoOS.Diagnostics.Tools.Core.Collections;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Scripts;
using VideoOS.Platform.UI.Controls;
using VideoOS.Utilities.Database;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    public class RowItem
    {
        public string ValueName { get; set; }
        public string Value { get; set; }
    }
    public class SQLSearchViewModel : ViewModelBase, ITabViewModel
    {
        /// <summary>
        /// Owning view model, used for message boxes, the loading overlay and the product-not-found
        /// flag.
        /// </summary>
        public MainViewModel MainVM { get; set; }
        #region Results
        /// <summary>
        /// Filled only in the search completion handler, which clears it first on every completion,
        /// including failed ones.
        /// </summary>
        public ObservableCollection<SqlSearchResultItem> SearchResults { get; set; }
        public Collection<VideoOSTableColumnBase> SearchResultsColumns { get; set; }
        #endregion

        #region Header / General
        public string Header => "SQL Database";
        #endregion

        #region public properties
        /// <summary>
        /// Unlike the other setters, this one notifies only when the value actually changes.
        /// </summary>
        public PageContent PageContentState
        {
            get { return _PageContentState; }
            set 
            { 
                if (_PageContentState != value)
                {
                    _PageContentState = value;
                    NotifyPropertyChanged("PageContentState");
                }
            }
        }

        /// <summary>
        /// Holds the text of the last search that was started; set from SearchTextHighlight when
        /// the search button runs.
        /// </summary>
        public string SearchText 
        {
            get { return _SearchText; }
            set { _SearchText = value; NotifyPropertyChanged("SearchText"); }
        }
        /// <summary>
        /// Text read by the search button; empty or null makes the button do nothing. It is also
        /// copied onto each result item.
        /// </summary>
        public string SearchTextHighlight
        {
            get { return _SearchTextHighlight; }
            set { _SearchTextHighlight = value; NotifyPropertyChanged("SearchTextHighlight"); }
        }
        public string SqlWaitingMessage
        {
            get { return _SqlWaitingMessage; }
            set { _SqlWaitingMessage = value; NotifyPropertyChanged("SqlWaitingMessage"); }
        }
        public bool IsSearchButtonEnabled
        {
            get { return _IsSearchButtonEnabled; }
            set { _IsSearchButtonEnabled = value; NotifyPropertyChanged("IsSearchButtonEnabled"); }
        }
        public bool SurveillanceDatabaseOffline
        {
            get { return _SurveillanceDatabaseOffline; }
            set { _SurveillanceDatabaseOffline = value; NotifyPropertyChanged("SurveillanceDatabaseOffline"); }
        }
        public bool LogServerDatabaseOffline
        {
            get { return _LogServerDatabaseOffline; }
            set { _LogServerDatabaseOffline = value; NotifyPropertyChanged("LogServerDatabaseOffline"); }
        }

        #endregion

        #region Fields
        private BackgroundWorker workerSqlSearch;
        private BackgroundWorker workerSqlConnect;

        private PageContent _PageContentState;
        private string _SearchText;
        private string _SearchTextHighlight;
        private string _SqlWaitingMessage;
        private bool _IsSearchButtonEnabled = false;
        private bool _SurveillanceDatabaseOffline = false;
        private bool _LogServerDatabaseOffline = false;
        #endregion

        #region Commands

        private RelayCommand<object> _searchButtonCommand;
        public RelayCommand<object> SearchButtonCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same command
                // instance.
                return _searchButtonCommand ?? (_searchButtonCommand = new RelayCommand<object>(param =>
                {
                    OnSearchButtonCommand();
                }));
            }
        }
        private RelayCommand<object> _reconnectCommand;
        public RelayCommand<object> ReconnectCommand
        {
            get
            {
                return _reconnectCommand ?? (_reconnectCommand = new RelayCommand<object>(param =>
                {
                    OnReconnectCommand();
                }));
            }
        }

        #endregion

        public SQLSearchViewModel(MainViewModel mainViewModel)
        {
            MainVM = mainViewModel;

            // These three install flags decide setup; IDP is searched only alongside the
            // management server. When none is installed, results, columns and both workers stay
            // null and only MainVM.SqlSearchProductNotFound is set.
            if (ProductDetails.IsManagementServerInstalled || ProductDetails.IsEventServerInstalled || ProductDetails.IsLogServerInstalled)
            {
                //Setup
                SearchResults = new ObservableCollection<SqlSearchResultItem>();
                InitializeTables();

                IsSearchButtonEnabled = true;

                //Load
                workerSqlSearch = new BackgroundWorker();
                workerSqlSearch.DoWork += WorkerSqlSearch_DoWork;
                workerSqlSearch.RunWorkerCompleted += WorkerSqlSearch_RunWorkerCompleted;

                workerSqlConnect = new BackgroundWorker();
                workerSqlConnect.DoWork += WorkerSqlConnect_DoWork;
                workerSqlConnect.RunWorkerCompleted += WorkerSqlConnect_RunWorkerCompleted;
            }
            else
                MainVM.SqlSearchProductNotFound = true;
        }

        private void InitializeTables()
        {
            // Each text column reads the item property named by ItemTextPropertyName; the last
            // column fills the remaining width with a star size and uses a template looked up by
            // key, where FindResource throws if the key is missing.
            SearchResultsColumns = new ObservableCollection<VideoOSTableColumnBase>()
            {
                new VideoOSTableTextColumn { Header = "Scheme", ItemTextPropertyName = "Scheme", IsSortable = true, Width = 80},
                new VideoOSTableTextColumn { Header = "Table", ItemTextPropertyName = "Table", IsSortable = true, Width = 170},
                new VideoOSTableTextColumn { Header = "Column", ItemTextPropertyName = "Column", CanUserResize = true, IsSortable = true, Width = 160 },
                new VideoOSTableTemplateColumn { Header = "Matched Value", CellTemplate = (DataTemplate)ControlManager.ResourceHolderUserControl.FindResource("ExpanderWithSearchCellTemplate"), IsSortable = false, CanUserResize = true, Width = new DataGridLength(1, DataGridLengthUnitType.Star)},
            };
        }

        #region Sql Search
        private void OnSearchButtonCommand()
        {
            //Search
            if (!String.IsNullOrEmpty(SearchTextHighlight))
            {
                // RunWorkerAsync throws InvalidOperationException if the worker is still busy; the
                // button is disabled here and re-enabled in the completion handler.
                IsSearchButtonEnabled = false;
                // Offline flags from the previous search are cleared so only this search's outcome
                // sets them.
                SurveillanceDatabaseOffline = false;
                LogServerDatabaseOffline = false;
                SearchText = SearchTextHighlight;
                workerSqlSearch.RunWorkerAsync(SearchText);
                SqlWaitingMessage = "Searching...";
                PageContentState = PageContent.Working;
            }
        }
        private void WorkerSqlSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; any exception not caught in ExecuteSqlSearch ends up in
            // e.Error for the completion handler.
            string searchString = e.Argument as string;

            // ResultTypeIDP starts as NotFound, but ResultType and ResultTypeLS start at Success,
            // the enum's first value. So with only a log server installed, ResultType stays
            // Success with Data null, which AddResults ignores and which keeps the main database
            // out of the offline checks.
            SearchExecutionResult result = new SearchExecutionResult();

            // The management server takes precedence: when it is installed, the event server is
            // not searched, even if it is also installed.
            if (ProductDetails.IsManagementServerInstalled)
            {
                ExecuteSqlSearch(SqlConnectionServerType.ManagementServer, searchString, out result.Data, out result.ResultType, out result.ErrorMessage);
                ExecuteSqlSearch(SqlConnectionServerType.IDP, searchString, out result.DataIDP, out result.ResultTypeIDP, out result.ErrorMessageIDP);
            }
            else if (ProductDetails.IsEventServerInstalled)
            {
                ExecuteSqlSearch(SqlConnectionServerType.EventServer, searchString, out result.Data, out result.ResultType, out result.ErrorMessage);
            }

            //Log server
            ExecuteSqlSearch(SqlConnectionServerType.LogServer, searchString, out result.DataLS, out result.ResultTypeLS, out result.ErrorMessageLS);

            e.Result = result;
        }
        /// <summary>
        /// Reports one of four outcomes through resultType: NotFound if the product is not
        /// installed or the type is unknown, SqlConnectionError if connecting fails,
        /// SqlExecutionError with the exception message if the query throws, and Success with the
        /// rows otherwise. dataCollection stays null on every path except Success.
        /// </summary>
        private void ExecuteSqlSearch(SqlConnectionServerType serverType, string searchString, out SqlDataCollection dataCollection, out SearchExecutionResultType resultType, out string errorMessage)
        {
            bool isInstalled = false;
            errorMessage = string.Empty;
            dataCollection = null;
            switch (serverType)
            {
                case SqlConnectionServerType.ManagementServer:
                // IDP shares the management server's install check.
                case SqlConnectionServerType.IDP:
                    isInstalled = ProductDetails.IsManagementServerInstalled;
                    break;
                case SqlConnectionServerType.EventServer:
                    isInstalled = ProductDetails.IsEventServerInstalled;
                    break;
                case SqlConnectionServerType.LogServer:
                    isInstalled = ProductDetails.IsLogServerInstalled;
                    break;
                default:
                    break;
            }

            if (isInstalled)
            {
                SqlManager sqlManager = new SqlManager(serverType);
                if (sqlManager.TryConnectToDatabase())
                {
                    // The search script is used as a format string with the text as argument 0.
                    // Each single quote is doubled first, so it's becomes it''s inside an SQL
                    // string literal; a null search string formats as empty.
                    sqlManager.Query = String.Format(Scripts.GetScriptByName("search"), searchString?.Replace("'", "''"));
                    try
                    {
                        dataCollection = sqlManager.ExecuteQuery(true, true);
                        resultType = SearchExecutionResultType.Success;
                    }
                    catch (Exception ex)
                    {
                        // Only exceptions from the query become a result here; those from creating
                        // SqlManager or connecting are not caught and reach e.Error.
                        resultType = SearchExecutionResultType.SqlExecutionError;
                        errorMessage = ex.Message;
                    }
                }
                else
                    resultType = SearchExecutionResultType.SqlConnectionError;
            }
            else
                resultType = SearchExecutionResultType.NotFound;
        }


        /// <summary>
        /// Runs after DoWork finishes, so it re-enables the search button and discards previous
        /// results before examining the outcome.
        /// </summary>
        private void WorkerSqlSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsSearchButtonEnabled = true;
            SearchResults.Clear();
            // e.Result cannot be read when the worker threw an exception.
            if (e.Error != null)
            {
                MainVM.ShowMessageBox(MessageBoxType.Error, "Sql Search Error", e.Error.Message, "OK");
                // A worker exception returns the page to its initial state instead of showing
                // results.
                PageContentState = PageContent.Initial;
            }
            else if (e.Result is SearchExecutionResult)
            {
                SearchExecutionResult result = e.Result as SearchExecutionResult;

                // Results from all three databases are merged into one list; only Success outcomes
                // contribute rows.
                if (result.ResultType == SearchExecutionResultType.Success)
                    AddResults(result.Data);
                if (result.ResultTypeLS == SearchExecutionResultType.Success)
                    AddResults(result.DataLS);
                if (result.ResultTypeIDP == SearchExecutionResultType.Success)
                    AddResults(result.DataIDP);

                // The reconnect prompt appears only when every search that ran fails to connect.
                // Without a management server, IDP is not searched and reports NotFound.
                if (result.ResultType == SearchExecutionResultType.SqlConnectionError && result.ResultTypeLS == SearchExecutionResultType.SqlConnectionError && (result.ResultTypeIDP == SearchExecutionResultType.SqlConnectionError || result.ResultTypeIDP == SearchExecutionResultType.NotFound))
                {
                    //Database offline
                    MessageBoxReconnect();
                }
                else if (result.ResultType == SearchExecutionResultType.SqlConnectionError && result.ResultTypeLS != SearchExecutionResultType.SqlConnectionError)
                {
                    // The main database failed to connect while the log server did not. For
                    // example, a management connection error with log server Success, or with the
                    // log server not installed (NotFound), flags only the surveillance database.
                    SurveillanceDatabaseOffline = true;
                }
                else if (result.ResultType != SearchExecutionResultType.SqlConnectionError && result.ResultTypeLS == SearchExecutionResultType.SqlConnectionError)
                {
                    // Mirror case: the log server connection failed but the main database did not.
                    LogServerDatabaseOffline = true;
                }

                if (result.ResultType == SearchExecutionResultType.SqlExecutionError)
                {
                    MainVM.ShowMessageBox(MessageBoxType.Error, "Sql Search Error", result.ErrorMessage, "OK");
                }
                // A log server query error is shown only when the main query did not also fail, so
                // at most one error box appears per search; IDP error messages are not shown.
                if (result.ResultType != SearchExecutionResultType.SqlExecutionError && result.ResultTypeLS == SearchExecutionResultType.SqlExecutionError)
                {
                    MainVM.ShowMessageBox(MessageBoxType.Error, "Sql Search Error", result.ErrorMessageLS, "OK");
                }

                // Set content state
                PageContentState = (SearchResults.Count > 0) ? PageContent.ShowResults : PageContent.NoMatchesFound;

            }
        }

        /// <summary>
        /// Each row's first value must be a dotted name with exactly three parts, mapped in order
        /// to Scheme, Table and Column; for example dbo.Cameras.Name gives dbo, Cameras and Name.
        /// Rows with two or four parts are skipped, and a null collection adds nothing.
        /// </summary>
        private void AddResults(SqlDataCollection data)
        {
            if (data != null)
            {
                foreach (var dataElement in data)
                {
                    var nameParts = dataElement[0].ToString().Split('.');
                    if (nameParts.Length == 3)
                    {
                        SqlSearchResultItem item = new SqlSearchResultItem();

                        item.Scheme = nameParts[0];
                        item.Table = nameParts[1];
                        item.Column = nameParts[2];
                        // Carriage returns and line feeds are removed from the matched value, so
                        // a\r\nb becomes ab.
                        item.Message = (dataElement[1] as string).Replace("\r", "").Replace("\n", "");
                        item.SearchText = SearchTextHighlight;

                        SearchResults.Add(item);
                    }
                }
            }
        }
        #endregion

        #region Sql Connect

        /// <summary>
        /// Three outcome groups: unsuffixed for the management or event server, LS for the log
        /// server, IDP for IDP. They are fields rather than properties because ExecuteSqlSearch
        /// fills them as out arguments, which properties cannot be.
        /// </summary>
        private class SearchExecutionResult
        {
            public SearchExecutionResultType ResultType;
            public SqlDataCollection Data;
            public string ErrorMessage;

            public SearchExecutionResultType ResultTypeLS;
            public SqlDataCollection DataLS;
            public string ErrorMessageLS;

            public SearchExecutionResultType ResultTypeIDP = SearchExecutionResultType.NotFound;
            public SqlDataCollection DataIDP;
            public string ErrorMessageIDP;
        }
        enum SearchExecutionResultType { Success, SqlExecutionError, SqlConnectionError, NotFound}

        /// <summary>
        /// Shows MainVM's loading overlay and starts the connection check; the completion handler
        /// hides the overlay again.
        /// </summary>
        private void OnReconnectCommand()
        {
            MainVM.LoadingPageMessage = "Reconnecting to database...";
            MainVM.IsPageLoadingVisible = true;
            workerSqlConnect.RunWorkerAsync();
        }

        private void WorkerSqlConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only the management server connection is tested, whichever database triggered the
            // prompt.
            SqlManager sqlManager = new SqlManager(SqlConnectionServerType.ManagementServer);
            e.Result = sqlManager.TryConnectToDatabase();
        }

        private void WorkerSqlConnect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MainVM.IsPageLoadingVisible = false;
            // e.Result cannot be read when the worker threw an exception (e.Error is set). That is
            // treated as a failed connection.
            if (e.Error == null && (bool)e.Result)
                PageContentState = PageContent.Initial;
            else
                MessageBoxReconnect();
        }
        private void MessageBoxReconnect()
        {
            var msgResult = MainVM.ShowMessageBox(MessageBoxType.Error, "No SQL database connection", "Could not connect to database. Do you want to reconnect?", "Reconnect", "Cancel");
            // DialogResult is compared to true, so a null or false result both count as Cancel and
            // reset the page. Choosing Reconnect starts another check, and if that fails this
            // prompt appears again, so the user can retry repeatedly.
            if (msgResult.DialogResult == true)
                OnReconnectCommand();
            else
                PageContentState = PageContent.Initial;
        }
        #endregion

        /// <summary>
        /// Always returns true, so closing the tab is never blocked, even during a search.
        /// </summary>
        public bool IsSafeToClose() => true;

        public enum PageContent
        {
            Initial,
            Working,
            NoMatchesFound,
            ShowResults,
            DatabaseReconnect
        }
    }
}

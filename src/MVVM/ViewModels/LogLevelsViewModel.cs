/*
 * Loads log-level settings from three sources into checkbox trees: service and client
 * configuration files, driver ini files, and one registry value. Every editable row carries a
 * LogLevelItemMetadata that holds its original checked state. Edits are detected by comparing each
 * row's IsChecked with IsCheckedOriginalValue. Saving first collects the changed rows into
 * ComponentsToRestart and asks the user. It then starts one background task per component that
 * stops the service or closes the client, writes its configuration, starts it again and posts
 * status to the UI dispatcher until every item is Done. Ini files are written only from a
 * Recording Server service task, under a lock, and registry changes are written afterwards behind
 * their own confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Diagnostics.Tool.MVVM.Views;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Diagnostics.Tools.Core;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Managers;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Resources;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    /// <summary>
    /// A tab view model whose closing is gated by IsSafeToClose, which can save, discard or cancel
    /// pending edits.
    /// </summary>
    public class LogLevelsViewModel : ViewModelBase, ITabViewModel
    {
        #region Public Fields

        public MainViewModel MainVM { get; set; }

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Stored as a single list element with embedded CRLF, so WriteLine emits it as a
        /// "[Logging]" header line followed by "Level=5". That is the layout FillDeviceIniViewModel
        /// reads as enabled.
        /// </summary>
        private const string _devicesIniValue = "[Logging]\r\nLevel=5";
        /// <summary>
        /// Four sections of two lines each, eight lines in all once written. That count matches the
        /// RemoveRange of 8 lines used when proxy logging is turned off.
        /// </summary>
        private const string _proxiesIniValue = "[ProxySrvLogging]\r\nLevel=5\r\n[ProxyLogging]\r\nLevel=5\r\n[DDCCProxyLogging]\r\nLevel=5\r\n[DDCCProxySrvLogging]\r\nLevel=5";
        /// <summary>
        /// Used to look up the Recording Server's ServiceController; all ini-file changes are
        /// applied while that service is restarted.
        /// </summary>
        private const string _recordingServerExe = "VideoOS.Recorder.Service.exe";
        /// <summary>
        /// Assigned once in the constructor and released in the finalizer through a
        /// null-conditional call.
        /// </summary>
        private ServiceController _RecordingServerController;
        /// <summary>
        /// Devices comes before proxies on purpose: CreateProxiesIniFilesViewModel looks up the
        /// devices row, which must already be in IniFilesLogLevelsCollection when the proxies
        /// search finds nothing.
        /// </summary>
        private List<string> _driversIniFiles = new List<string> { ResourceList.DevicesIniFileName, ResourceList.ProxiesIniFileName };
        private ObservableCollection<TableCheckBoxItem> _VMSLogLevelsCollection;
        private ObservableCollection<TableCheckBoxItem> _IniFilesLogLevelsCollection;
        private ObservableCollection<TableCheckBoxItem> _RegistryLogLevelsCollection;
        /// <summary>
        /// Rebuilt on each save, bound by the restart dialog, and scanned by
        /// CheckRestartServicesCompleted to decide when the dialog may close.
        /// </summary>
        private ObservableCollection<RestartComponentItem> _ComponentsToRestart;
        /// <summary>
        /// True while at least one row in any of the three trees differs from its original value.
        /// </summary>
        private bool _ContentChanged;
        private bool _IsRecordingServerInstalled;
        /// <summary>
        /// Kept false while restart tasks are running; becomes true once every component reports
        /// Done.
        /// </summary>
        private bool _IsRestartDialogCloseButtonEnabled;
        private RelayCommand<object> _SaveCommand = null;
        private RelayCommand<object> _LogLevelChangedCommand = null;
        /// <summary>
        /// Guards the Done scan in CheckRestartServicesCompleted.
        /// </summary>
        private object restartServicesLock = new object();
        /// <summary>
        /// Serialises SaveAndUpdateIniFilesLogLevels between Recording Server tasks that run in
        /// parallel.
        /// </summary>
        private object iniFilesLock = new object();

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// IsRecordingServerInstalled must be set before GetIniFilesInformation runs, because that
        /// loader and the ini save path only act when the flag is true. ContentChanged is reset
        /// last so the freshly loaded state counts as unchanged.
        /// </summary>
        public LogLevelsViewModel(MainViewModel mainViewModel)
        {
            MainVM = mainViewModel;
            _RecordingServerController = ServiceManager.GetControllerByExe(_recordingServerExe);

            // When no product is installed, none of the collections are created and the main view
            // model is flagged instead.
            if (ProductDetails.InstalledProducts.Count > 0)
            {
                IsRecordingServerInstalled = ProductDetails.IsRecordingServerInstalled;

                GetVMSLogLevels();
                GetIniFilesInformation();
                GetRegistryLogsInformation();
                ContentChanged = false;
            }
            else
            {
                MainVM.LogLevelsProductNotFound = true;
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalises this object, so the controller is
        /// released at an unspecified time.
        /// </summary>
        ~LogLevelsViewModel()
        {
            _RecordingServerController?.Dispose();
        }

        #endregion Public Constructors

        #region Public Properties

        public string Header => "Log Levels";

        /// <summary>
        /// Each service or client is a parent row with an "All" checkbox. Its children are
        /// individual log settings whose Metadata is a LogLevelItemMetadata.
        /// </summary>
        public ObservableCollection<TableCheckBoxItem> VMSLogLevelsCollection
        {
            get => _VMSLogLevelsCollection;
            set
            {
                _VMSLogLevelsCollection = value;
                NotifyPropertyChanged("VMSLogLevelsCollection");
            }
        }

        /// <summary>
        /// Flat rows, one per distinct ini file name found. A proxies row may stand for several
        /// physical files listed in its metadata's Files.
        /// </summary>
        public ObservableCollection<TableCheckBoxItem> IniFilesLogLevelsCollection
        {
            get => _IniFilesLogLevelsCollection;
            set
            {
                _IniFilesLogLevelsCollection = value;
                NotifyPropertyChanged("IniFilesLogLevelsCollection");
            }
        }

        /// <summary>
        /// Holds a single "Device Drivers" parent with one TraceInteropCalls child; only the child
        /// carries metadata.
        /// </summary>
        public ObservableCollection<TableCheckBoxItem> RegistryLogLevelsCollection
        {
            get => _RegistryLogLevelsCollection;
            set
            {
                _RegistryLogLevelsCollection = value;
                NotifyPropertyChanged("RegistryLogLevelsCollection");
            }
        }

        /// <summary>
        /// Filled by OnSaveCommand; each entry is one service or client restart with the log items
        /// to write.
        /// </summary>
        public ObservableCollection<RestartComponentItem> ComponentsToRestart
        {
            get => _ComponentsToRestart;
            set
            {
                _ComponentsToRestart = value;
                NotifyPropertyChanged("ComponentsToRestart");
            }
        }

        public bool ContentChanged
        {
            get => _ContentChanged;
            set
            {
                _ContentChanged = value;
                NotifyPropertyChanged("ContentChanged");
            }
        }

        public bool IsRecordingServerInstalled
        {
            get => _IsRecordingServerInstalled;
            set
            {
                _IsRecordingServerInstalled = value;
                NotifyPropertyChanged("IsRecordingServerInstalled");
            }
        }

        public bool IsRestartDialogCloseButtonEnabled
        {
            get => _IsRestartDialogCloseButtonEnabled;
            set
            {
                _IsRestartDialogCloseButtonEnabled = value;
                NotifyPropertyChanged("IsRestartDialogCloseButtonEnabled");
            }
        }

        /// <summary>
        /// Created lazily on first access; the command parameter is ignored.
        /// </summary>
        public RelayCommand<object> SaveCommand => _SaveCommand ?? (_SaveCommand = new RelayCommand<object>(param => OnSaveCommand()));

        /// <summary>
        /// Bound to checkbox changes so ContentChanged and the debug-log warnings are re-evaluated
        /// after each click.
        /// </summary>
        public RelayCommand<object> LogLevelChangedCommand => _LogLevelChangedCommand ?? (_LogLevelChangedCommand = new RelayCommand<object>(param => UpdateContentChanged()));

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Builds the restart list, asks for confirmation, runs the restarts inside a modal
        /// progress dialog, then handles registry changes separately and recomputes ContentChanged.
        /// </summary>
        private void OnSaveCommand()
        {
            // The existing collection is reused and cleared so the restart dialog's binding keeps
            // pointing at the same instance.
            if (ComponentsToRestart == null)
                ComponentsToRestart = new ObservableCollection<RestartComponentItem>();

            ComponentsToRestart.Clear();

            // Service rows are added first, then the single ini item, which is a Service item
            // using the Recording Server controller, then clients.
            AddServicesForSaveAndUpdate(ComponentsToRestart);
            AddServicesForSaveAndUpdateIniFiles(ComponentsToRestart);
            AddClientsForSaveAndUpdate(ComponentsToRestart);

            // The ini item also carries the Recording Server's display name. Example: a changed
            // Recording Server log setting plus a changed devices ini gives two matching items, so
            // the ini item is dropped and the main service task still writes the ini files. With
            // only an ini change the count is 1, and the ini item restarts the Recording Server by
            // itself.
            if (ComponentsToRestart.Where(x => x.ComponentType == ComponentType.Service && x.ServiceController.DisplayName.Contains("Recording Server")).Count() > 1)
            {
                //Recording server case when both main and failover service was selected. Remove ini files from the restart list to prevent STOP command to failover service
                var iniLogs = ComponentsToRestart.Where(x => x.IsIniFile).ToList();
                // Remove returns true for each present item, so All never stops early and every
                // ini item is removed. Iterating the ToList copy avoids changing the collection
                // being enumerated.
                iniLogs.All(x => ComponentsToRestart.Remove(x));
            }

            if (ComponentsToRestart.Count > 0)
            {
                string servicesString = string.Join(Environment.NewLine, ComponentsToRestart.Select(x => x.Name));

                // Secondary is the second button, "Yes".
                if (MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Service restart required",
                    $"To apply the changes the following service(s) require restart:{Environment.NewLine}{Environment.NewLine}{servicesString}{Environment.NewLine}{Environment.NewLine}Would you like to apply the changes?",
                    new string[] { "No", "Yes" }).Response == CustomMessageBox.Response.Secondary)
                {
                    // Starts the tasks before the modal dialog opens. Their status updates arrive
                    // through Dispatcher.BeginInvoke and are processed by the dialog's message
                    // loop.
                    UpdateAndRestartComponents(ComponentsToRestart);
                    // Safe to set after the tasks start, because each completion update is queued
                    // on this same UI dispatcher and cannot run before this assignment.
                    IsRestartDialogCloseButtonEnabled = false;

                    MainVM.IsDialogOverlayShown = true;
                    var restartServiceDialog = new LogLevelRestartServicesClientsDialog { DataContext = this, Owner = Application.Current.MainWindow };
                    restartServiceDialog.ShowDialog();
                    MainVM.IsDialogOverlayShown = false;
                }
            }

            // Registry settings need no restart and get their own prompt. This runs whether or not
            // the restart prompt was accepted.
            bool needToUpdateRegistry = false;
            foreach (TableCheckBoxItem item in RegistryLogLevelsCollection ?? new ObservableCollection<TableCheckBoxItem>())
                needToUpdateRegistry |= CheckLogChangedRecursive(item);

            if (needToUpdateRegistry &&
                MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Warning",
                    "Are you sure you want to save the changes in registry you've made?",
                    new string[] { "No", "Yes" }).Response == CustomMessageBox.Response.Secondary)
            {
                UpdateRegistryLogLevels();
            }

            // Reached after the modal dialog closes. Rows whose originals were updated by the save
            // steps now compare equal, while a declined save leaves ContentChanged true.
            UpdateContentChanged();
        }

        /// <summary>
        /// Fire-and-forget: nothing awaits these tasks, and each reports back only through its
        /// item's StatusText and Done. The component is passed as the task state and cast back
        /// inside.
        /// </summary>
        private void UpdateAndRestartComponents(ObservableCollection<RestartComponentItem> components)
        {
            foreach (var component in components)
            {
                if (component.ComponentType == ComponentType.Service)
                {
                    Task.Factory.StartNew(param => UpdateAndRestartService((RestartComponentItem)param), component);
                }
                else if (component.ComponentType == ComponentType.Client)
                {
                    Task.Factory.StartNew(param => UpdateAndRestartClient((RestartComponentItem)param), component);
                }
            }
        }

        /// <summary>
        /// ORs the change state of every row in all three trees. The sensitive-log warning check
        /// runs only for the VMS parents.
        /// </summary>
        private void UpdateContentChanged()
        {
            bool contentChanged = false;
            foreach (TableCheckBoxItem item in VMSLogLevelsCollection)
            {
                contentChanged |= CheckLogChangedRecursive(item);

                // Check and notify about sensitive log item changes
                CheckLogItemNotification(item);
            }

            // The ini collection is null when no Recording Server is installed, hence the empty
            // fallback; the registry tree gets the same guard.
            foreach (TableCheckBoxItem item in IniFilesLogLevelsCollection ?? new ObservableCollection<TableCheckBoxItem>())
                contentChanged |= CheckLogChangedRecursive(item);

            foreach (TableCheckBoxItem item in RegistryLogLevelsCollection ?? new ObservableCollection<TableCheckBoxItem>())
                contentChanged |= CheckLogChangedRecursive(item);

            ContentChanged = contentChanged;
        }

        /// <summary>
        /// Covers the item and all its descendants. Parent rows without metadata contribute false
        /// themselves but still report changed children.
        /// </summary>
        private bool CheckLogChangedRecursive(TableCheckBoxItem item)
        {
            bool contentChanged = IsItemUpdated(item);

            if (item.HasChildren)
            {
                foreach (TableCheckBoxItem child in item.Children)
                {
                    contentChanged |= CheckLogChangedRecursive(child);
                }
            }

            return contentChanged;
        }

        /// <summary>
        /// Example: metadata null gives false; an original of true with the box now cleared gives
        /// true.
        /// </summary>
        private bool IsItemUpdated(TableCheckBoxItem item)
        {
            return item.Metadata != null && !(item.IsChecked == (item.Metadata as LogLevelItemMetadata).IsCheckedOriginalValue);
        }

        /// <summary>
        /// Looks only at direct children of a service or client row. A warning appears once per
        /// enable: IsNotified is set after showing it and cleared when the box is unchecked, so
        /// unchecking and rechecking warns again.
        /// </summary>
        private void CheckLogItemNotification(TableCheckBoxItem item)
        {
            foreach (TableCheckBoxItem child in item.Children)
            {
                if (child.IsChecked && child.Metadata is LogLevelItemMetadata metadata)
                {
                    // Fires only for rows flagged TriggerNotification that were switched on during
                    // this session, not for rows that were already on at load.
                    if (child.IsChecked != metadata.IsCheckedOriginalValue && metadata.TriggerNotification && !metadata.IsNotified)
                    {
                        MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Debug logs may impact the computer's performance",
                               $"Disable the {child.Text} option when the troubleshooting process is completed. When enabled, logging consumes a lot of disk space which could lead to performance issues.",
                                new string[] { "Close" });

                        metadata.IsNotified = true;
                    }
                }

                // Clear the notification
                if (!child.IsChecked && child.Metadata is LogLevelItemMetadata uncheckedMetadata && uncheckedMetadata.IsNotified)
                {
                    uncheckedMetadata.IsNotified = false;
                }
            }
        }

        /// <summary>
        /// With Save, closing is allowed only if no difference remains afterwards. Declining the
        /// restart prompt inside OnSaveCommand keeps the tab open.
        /// </summary>
        public bool IsSafeToClose()
        {
            if (ContentChanged)
            {
                var result = MainVM.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Save changes to log level settings",
                    "There are unsaved changes to log levels. Would you like to save them?", new string[] { "Save", "Don’t save", "Cancel" });

                switch (result.Response)
                {
                    case CustomMessageBox.Response.Primary: // Save
                        OnSaveCommand();
                        return !ContentChanged;

                    case CustomMessageBox.Response.Secondary: // Discard
                        UndoChanges();
                        return true;

                    // Any other response, including dismissing the box, keeps the tab open with
                    // its edits.
                    case CustomMessageBox.Response.Close: // Close
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Restores every row's checkbox from its original value in memory only; no file, service
        /// or registry value is touched.
        /// </summary>
        private void UndoChanges()
        {
            foreach (TableCheckBoxItem item in VMSLogLevelsCollection)
                UndoChangesRecursive(item);

            foreach (TableCheckBoxItem item in IniFilesLogLevelsCollection ?? new ObservableCollection<TableCheckBoxItem>())
                UndoChangesRecursive(item);

            foreach (TableCheckBoxItem item in RegistryLogLevelsCollection ?? new ObservableCollection<TableCheckBoxItem>())
                UndoChangesRecursive(item);

            ContentChanged = false;
        }

        private void UndoChangesRecursive(TableCheckBoxItem item)
        {
            if (item.Metadata != null)
            {
                item.IsChecked = (item.Metadata as LogLevelItemMetadata).IsCheckedOriginalValue;
            }

            if (item.HasChildren)
            {
                foreach (TableCheckBoxItem child in item.Children)
                {
                    UndoChangesRecursive(child);
                }
            }
        }

        /// <summary>
        /// Builds one parent row per service, paired with its configuration by ServiceManager, and
        /// then one per client configuration file found through RegistryHelper. Only service
        /// children get a ServiceController; client children rely on the exe and configuration
        /// details in their metadata.
        /// </summary>
        private void GetVMSLogLevels()
        {
            VMSLogLevelsCollection = new ObservableCollection<TableCheckBoxItem>();

            foreach (var serviceData in ServiceManager.GetVideoOSServiceAndConfigurationFile())
            {
                TableCheckBoxItem serviceItem = new TableCheckBoxItem
                {
                    Text = serviceData.Key.DisplayName,
                    CheckBoxText = "All",
                    IsExpanded = true
                };

                // If GetLogLevels fails, the parent row is still added with no children; the save
                // scans skip parents without children.
                if (serviceData.Value.GetLogLevels(out List<LogLevelItem> items))
                {
                    foreach (LogLevelItem item in items)
                    {
                        // The save path reads the controller from each changed child's metadata to
                        // stop and start the right service.
                        item.Metadata.ServiceController = serviceData.Key;
                        serviceItem.AddChild(new TableCheckBoxItem { Text = item.DisplayName, IsChecked = item.LogLevelValue, Metadata = item.Metadata });
                    }
                }

                VMSLogLevelsCollection.Add(serviceItem);
            }

            foreach (var serviceData in RegistryHelper.GetClientConfigurationFiles())
            {
                TableCheckBoxItem serviceItem = new TableCheckBoxItem
                {
                    Text = GetHeaderFromPath(serviceData.FileName),
                    CheckBoxText = "All",
                    IsExpanded = true
                };

                if (serviceData.GetLogLevels(out List<LogLevelItem> items))
                {
                    foreach (LogLevelItem item in items)
                    {
                        serviceItem.AddChild(new TableCheckBoxItem { Text = item.DisplayName, IsChecked = item.LogLevelValue, Metadata = item.Metadata });
                    }
                }

                VMSLogLevelsCollection.Add(serviceItem);
            };
        }

        /// <summary>
        /// Returns the second-to-last backslash segment, i.e. the containing folder name. Example:
        /// "C:\Apps\ClientA\app.config" gives "ClientA". A path with no backslash yields index -1,
        /// and ElementAt throws.
        /// </summary>
        private static string GetHeaderFromPath(string configurationPath)
        {
            string[] pathSegments = configurationPath.Split('\\');
            return pathSegments.ElementAt(pathSegments.Count() - 2);
        }

        /// <summary>
        /// Creates at most one restart item per parent row from its changed children of type
        /// Service. IsCheckedValueForUpdate records the value to write, and rows with no changed
        /// service children add nothing.
        /// </summary>
        private void AddServicesForSaveAndUpdate(ObservableCollection<RestartComponentItem> servicesForSaveAndUpdate)
        {
            foreach (TableCheckBoxItem serviceItem in VMSLogLevelsCollection)
            {
                if (serviceItem.HasChildren)
                {
                    RestartComponentItem componentItem = new RestartComponentItem
                    {
                        ComponentType = ComponentType.Service
                    };

                    foreach (TableCheckBoxItem logItem in serviceItem.Children)
                    {
                        LogLevelItemMetadata logItemMetadata = logItem.Metadata as LogLevelItemMetadata;
                        if (logItemMetadata != null &&
                            logItemMetadata.IsCheckedOriginalValue != logItem.IsChecked &&
                            logItemMetadata.VMSComponentType == ComponentType.Service)
                        {
                            // Every child of one service row carries the same controller (assigned
                            // in GetVMSLogLevels), so overwriting the name and controller per
                            // child is harmless.
                            componentItem.Name = logItemMetadata.ServiceController.DisplayName;
                            componentItem.ServiceController = logItemMetadata.ServiceController;
                            logItemMetadata.IsCheckedValueForUpdate = logItem.IsChecked;
                            componentItem.LogItems.Add(logItemMetadata);
                        }
                    }

                    if (componentItem.LogItems.Count > 0)
                    {
                        servicesForSaveAndUpdate.Add(componentItem);
                    }
                }
            }
        }

        /// <summary>
        /// Same scan as AddServicesForSaveAndUpdate but filtered to Client items. The name comes
        /// from the configuration path's folder, and the exe and configuration fields are taken
        /// from the last changed child of the row.
        /// </summary>
        private void AddClientsForSaveAndUpdate(ObservableCollection<RestartComponentItem> clientsForSaveAndUpdate)
        {
            foreach (TableCheckBoxItem serviceItem in VMSLogLevelsCollection)
            {
                if (serviceItem.HasChildren)
                {
                    RestartComponentItem componentItem = new RestartComponentItem
                    {
                        ComponentType = ComponentType.Client
                    };

                    foreach (TableCheckBoxItem logItem in serviceItem.Children)
                    {
                        LogLevelItemMetadata logItemMetadata = logItem.Metadata as LogLevelItemMetadata;
                        if (logItemMetadata != null &&
                            logItemMetadata.IsCheckedOriginalValue != logItem.IsChecked &&
                            logItemMetadata.VMSComponentType == ComponentType.Client)
                        {
                            componentItem.Name = GetHeaderFromPath(logItemMetadata.Configuration.FileName);
                            logItemMetadata.IsCheckedValueForUpdate = logItem.IsChecked;
                            componentItem.LogItems.Add(logItemMetadata);
                            componentItem.ExeName = logItemMetadata.ExeName;
                            componentItem.ExePath = logItemMetadata.ExePath;
                            componentItem.ConfigurationPath = logItemMetadata.Configuration.FileName;
                            componentItem.Configuration = logItemMetadata.Configuration;
                        }
                    }

                    if (componentItem.LogItems.Count > 0)
                    {
                        clientsForSaveAndUpdate.Add(componentItem);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every UI-bound status change goes through the dispatcher.
        /// The order is stop, write the non-ini settings, write the ini files for a Recording
        /// Server, then start again. startPending lets the catch block start a service that was
        /// stopped when writing failed.
        /// </summary>
        private void UpdateAndRestartService(RestartComponentItem restartComponent)
        {
            List<LogLevelItemMetadata> logItems = restartComponent.LogItems;
            // Set while the service is stopped and not yet started again.
            bool startPending = false;

            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Stopping service..."));
                //Stop service
                if (ServiceManager.StopService(restartComponent.ServiceController))
                {
                    startPending = true;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Saving configuration..."));
                    foreach (LogLevelItemMetadata log in logItems)
                    {
                        // Ini items are written by SaveAndUpdateIniFilesLogLevels instead; for the
                        // ini restart item every log item is an ini item, so this loop writes
                        // nothing.
                        if (!log.IsIniFile)
                        {
                            ConfigFile.ToggleLogLevel(log);
                        }
                    }
                    //Recording Server IsIniFile section
                    if (restartComponent.ComponentType == ComponentType.Service && restartComponent.ServiceController.DisplayName.Contains("Recording Server"))
                    {
                        // Main and failover Recording Server tasks run in parallel; the first
                        // one writes the ini files, and the second then finds no change left.
                        lock (iniFilesLock)
                        {
                            // Reads the ini rows directly rather than this item's LogItems, so the
                            // ini files are written even after OnSaveCommand removed the ini item.
                            SaveAndUpdateIniFilesLogLevels();
                        }
                    }
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Starting service..."));
                    // Cleared before StartService, so a failed start, which throws below, is not
                    // retried by the catch block.
                    startPending = false;
                    if (ServiceManager.StartService(restartComponent.ServiceController))
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            restartComponent.StatusText = "Done";
                            restartComponent.Done = true;
                            CheckRestartServicesCompleted();
                        }));
                    }
                    else
                    {
                        // Routed to the catch block so logging and the Error status are handled in
                        // one place.
                        throw new InvalidOperationException("The service did not start; see the log.");
                    }
                }
                else
                {
                    // A service that would not stop gets no configuration changes and is marked
                    // Error.
                    Logger.LogError($"Failed to stop service {restartComponent.ServiceController.DisplayName}.\r\nSee the log for more information.");
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        restartComponent.StatusText = "Error";
                        restartComponent.Done = true;
                        CheckRestartServicesCompleted();
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to save Configuration file for service \"{0}\". Exception: {1}", restartComponent.ServiceController.DisplayName, ex);
                // A service stopped for a save that failed is started again.
                if (startPending)
                    ServiceManager.StartService(restartComponent.ServiceController);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    restartComponent.StatusText = "Error";
                    restartComponent.Done = true;
                    CheckRestartServicesCompleted();
                }));
            }
        }

        /// <summary>
        /// Called on the dispatcher each time a component is marked Done. Example: with three items
        /// and two done the close button stays disabled; the third completion enables it.
        /// </summary>
        private void CheckRestartServicesCompleted()
        {
            bool allDone;
            lock (restartServicesLock)
            {
                allDone = true;
                foreach (RestartComponentItem comp in ComponentsToRestart)
                {
                    if (!comp.Done)
                        allDone = false;
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsRestartDialogCloseButtonEnabled = allDone;
                }));
            }
        }

        /// <summary>
        /// Closes each running copy of the client whose main module lies under ExePath, writes its
        /// log settings and launches ExePath again, reporting status like the service path.
        /// </summary>
        private void UpdateAndRestartClient(RestartComponentItem restartComponent)
        {
            List<LogLevelItemMetadata> logItems = restartComponent.LogItems;

            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Closing..."));
                // Find the running process and terminate the process
                var processesByName = Process.GetProcessesByName(restartComponent.ExeName.Replace(".exe", ""));
                // The Where is deferred, so the path filter runs once for Count and again in the
                // foreach. Any exception while reading a process's module ends in the catch block
                // with an Error status.
                var processesByPath = processesByName?.Where(file => file.MainModule.FileVersionInfo.FileName.StartsWith(restartComponent.ExePath, StringComparison.OrdinalIgnoreCase));

                if (processesByPath != null && processesByPath.Count() > 0)
                {
                    // close all proceses
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Closing..."));
                    foreach (Process process in processesByPath)
                    {
                        // Asks for a normal close first and kills the process only when no close
                        // message could be sent.
                        if (!process.CloseMainWindow())
                            process.Kill();
                    }
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Updating configuration..."));
                // Client items have no ini handling, so every changed item is written.
                foreach (LogLevelItemMetadata log in logItems)
                {
                    ConfigFile.ToggleLogLevel(log);
                }
                Application.Current.Dispatcher.BeginInvoke(new Action(() => restartComponent.StatusText = "Starting..."));
                // A null result from Process.Start is treated as a failed launch.
                if (Process.Start(new ProcessStartInfo { FileName = restartComponent.ExePath }) != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        restartComponent.StatusText = "Done";
                        restartComponent.Done = true;
                        CheckRestartServicesCompleted();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        restartComponent.StatusText = "Error";
                        restartComponent.Done = true;
                        CheckRestartServicesCompleted();
                    }));
                    Logger.LogError("Unable to start process: {0}", restartComponent.ExePath);
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    restartComponent.StatusText = "Error";
                    restartComponent.Done = true;
                    CheckRestartServicesCompleted();
                }));
                Logger.LogError("Unable to save Configuration file for client \"{0}\". Exception: {1}", restartComponent.ExeName, ex);
            }
        }

        /// <summary>
        /// Runs only when a Recording Server is installed. For each ini name, every copy under the
        /// video device drivers folder is found and read. Each devices file gets its own row, while
        /// proxies files sharing a name are merged into one row. If no proxies file exists at all,
        /// a placeholder row is added that points at the paths where one would be created.
        /// </summary>
        private void GetIniFilesInformation()
        {
            if (IsRecordingServerInstalled)
            {
                IniFilesLogLevelsCollection = new ObservableCollection<TableCheckBoxItem>();

                foreach (string iniFileName in _driversIniFiles)
                {
                    List<string> driversIniFiles = new List<string>();
                    IOManager.Instance.FindAllFileInstancesRecursive(IOResources.VideoDeviceDrivers, iniFileName, driversIniFiles);

                    foreach (string logFileName in driversIniFiles)
                    {
                        if (!string.IsNullOrEmpty(logFileName) && File.Exists(logFileName))
                        {
                            List<string> iniLines = File.ReadAllLines(logFileName).ToList();

                            LogLevelItemMetadata metadata = new LogLevelItemMetadata
                            {
                                IniType = logFileName.Contains(ResourceList.DevicesIniFileName) ? IniFileType.DeviceIni : IniFileType.ProxyIni,
                                IniFileLines = iniLines,
                                FullFileName = logFileName,
                                IsIniFile = true
                            };

                            // Files lists every physical file this row controls; the save path
                            // writes each one.
                            metadata.Files.Add(new FileInfo(logFileName));

                            TableCheckBoxItem viewModel = new TableCheckBoxItem
                            {
                                Text = Path.GetFileName(metadata.FullFileName),
                                Metadata = metadata,
                            };

                            if (metadata.IniType == IniFileType.DeviceIni)
                                FillDeviceIniViewModel(viewModel);
                            else
                                FillProxyIniViewModel(viewModel);
                        }
                    }

                    //Create Proxies.ini log file if it doesn't exist
                    if (iniFileName == ResourceList.ProxiesIniFileName)
                    {
                        // The placeholder is created only when the search found no proxies file
                        // anywhere.
                        if (driversIniFiles.Count() == 0)
                        {
                            CreateProxiesIniFilesViewModel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A devices ini counts as enabled when the line right after "[Logging]" contains "5".
        /// Example: "[Logging]" then "Level=5" is checked, while "Level=1" is not. The header must
        /// match a whole line exactly.
        /// </summary>
        private void FillDeviceIniViewModel(TableCheckBoxItem viewModel)
        {
            LogLevelItemMetadata metadata = viewModel.Metadata as LogLevelItemMetadata;
            if (metadata.IniFileLines.Contains("[Logging]"))
            {
                int loggingIndex = metadata.IniFileLines.IndexOf("[Logging]");
                metadata.IndexOfLogging = loggingIndex;
                viewModel.IsChecked = metadata.IniFileLines[loggingIndex + 1]?.Contains("5") ?? false;
                metadata.IsCheckedOriginalValue = viewModel.IsChecked;
            }
            else
                // Uncheck item
                viewModel.IsChecked = false;

            IniFilesLogLevelsCollection.Add(viewModel);
        }

        /// <summary>
        /// The first proxies file with a given name, compared case-insensitively, becomes the row
        /// and decides its checked state. Later files with the same name only add their path to
        /// that row's Files.
        /// </summary>
        private void FillProxyIniViewModel(TableCheckBoxItem viewModel)
        {
            LogLevelItemMetadata metadata = viewModel.Metadata as LogLevelItemMetadata;
            if (IniFilesLogLevelsCollection.Where(x => x.Text.Equals(viewModel.Text, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                if (metadata.IniFileLines.Contains("[ProxySrvLogging]"))
                {
                    int loggingIndex = metadata.IniFileLines.IndexOf("[ProxySrvLogging]");
                    metadata.IndexOfLogging = loggingIndex;
                    viewModel.IsChecked = metadata.IniFileLines[loggingIndex + 1]?.Contains("5") ?? false;
                    metadata.IsCheckedOriginalValue = viewModel.IsChecked;
                }
                else
                    // Uncheck item
                    viewModel.IsChecked = false;

                IniFilesLogLevelsCollection.Add(viewModel);
            }
            else
            {
                // add iniFile info to existing viewmodel
                var currentProxyViewModel = IniFilesLogLevelsCollection.Where(x => x.Text.Equals(viewModel.Text, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                (currentProxyViewModel?.Metadata as LogLevelItemMetadata).Files.Add(new FileInfo(metadata.FullFileName));
            }
        }

        /// <summary>
        /// Adds an unchecked proxies row whose Files are derived from the devices ini folder. The
        /// ProgramFilesX86 folder name is swapped for the ProgramFiles one, then two paths are
        /// built: one level and three levels above that folder. Example: "...\V\D\S\Dev" gives
        /// "...\V\D\S" and "...\V".
        /// </summary>
        private void CreateProxiesIniFilesViewModel()
        {
            //Build path to create new proxy logs
            List<string> proxiesIniFilePaths = new List<string>();
            // No ini lines are loaded because the files don't exist yet; SaveIniFiles fills the
            // lines from the proxies template when the row is enabled.
            TableCheckBoxItem proxiesIniFileViewModel = new TableCheckBoxItem { Text = ResourceList.ProxiesIniFileName, IsChecked = false, Metadata = new LogLevelItemMetadata { IsIniFile = true, IniType = IniFileType.ProxyIni } };

            // Depends on a devices row already being in the collection, which the order of
            // _driversIniFiles provides.
            if (IniFilesLogLevelsCollection.Count > 0)
            {
                string devicesIniFilePath = (IniFilesLogLevelsCollection.FirstOrDefault(x => x.Text == ResourceList.DevicesIniFileName).Metadata as LogLevelItemMetadata).Files.First().DirectoryName;
                string processorArchitecture86 = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)).Name;
                string processorArchitecture64 = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)).Name;
                string path = devicesIniFilePath.Replace(processorArchitecture86, processorArchitecture64);

                path = new DirectoryInfo(path).Parent.FullName;
                proxiesIniFilePaths.Add(Path.Combine(path, ResourceList.ProxiesIniFileName));
                path = new DirectoryInfo(path).Parent.Parent.FullName;
                proxiesIniFilePaths.Add(Path.Combine(path, ResourceList.ProxiesIniFileName));

                foreach (string proxiesIniFilePath in proxiesIniFilePaths)
                {
                    (proxiesIniFileViewModel.Metadata as LogLevelItemMetadata).Files.Add(new FileInfo(proxiesIniFilePath));
                }

                IniFilesLogLevelsCollection.Add(proxiesIniFileViewModel);
            }
        }

        /// <summary>
        /// Merges every changed ini row into one Recording Server restart item. Its IsIniFile flag
        /// is what lets OnSaveCommand drop it when the main service item also restarts.
        /// </summary>
        private void AddServicesForSaveAndUpdateIniFiles(ObservableCollection<RestartComponentItem> servicesForSaveAndUpdate)
        {
            if (IsRecordingServerInstalled)
            {
                RestartComponentItem restartItem = new RestartComponentItem
                {
                    ComponentType = ComponentType.Service,
                    IsIniFile = true
                };

                foreach (TableCheckBoxItem iniFile in IniFilesLogLevelsCollection)
                {
                    LogLevelItemMetadata logItemMetadata = iniFile.Metadata as LogLevelItemMetadata;
                    if (logItemMetadata.IsCheckedOriginalValue != iniFile.IsChecked)
                    {
                        restartItem.Name = _RecordingServerController.DisplayName;
                        restartItem.ServiceController = _RecordingServerController;
                        logItemMetadata.IsCheckedValueForUpdate = iniFile.IsChecked;
                        restartItem.LogItems.Add(logItemMetadata);
                    }
                }
                if (restartItem.LogItems.Count > 0)
                    servicesForSaveAndUpdate.Add(restartItem);
            }
        }

        /// <summary>
        /// Called from a service task under iniFilesLock. SaveIniFiles updates each row's original
        /// value, so a second Recording Server task finds no changed row and writes nothing.
        /// </summary>
        private void SaveAndUpdateIniFilesLogLevels()
        {
            if (IsRecordingServerInstalled)
            {
                List<LogLevelItemMetadata> iniLogItems = new List<LogLevelItemMetadata>();
                foreach (TableCheckBoxItem iniFile in IniFilesLogLevelsCollection)
                {
                    LogLevelItemMetadata logItemMetadata = iniFile.Metadata as LogLevelItemMetadata;
                    if (logItemMetadata != null &&
                        logItemMetadata.IsCheckedOriginalValue != iniFile.IsChecked)
                    {
                        logItemMetadata.IsCheckedValueForUpdate = iniFile.IsChecked;
                        iniLogItems.Add(logItemMetadata);
                    }
                }

                if (iniLogItems.Count > 0)
                {
                    SaveIniFiles(iniLogItems);
                    // Writing comes first; UpdateIniFiles then reloads the written files into the
                    // metadata.
                    UpdateIniFiles(iniLogItems);
                }
            }
        }

        /// <summary>
        /// Handles each row and each of its physical files. A missing file is seeded from the
        /// template only when logging is being enabled. An existing file is re-read and either gets
        /// the template inserted at the top or has its logging section removed, and every file is
        /// then fully rewritten.
        /// </summary>
        private void SaveIniFiles(List<LogLevelItemMetadata> logItems)
        {
            foreach (LogLevelItemMetadata logItem in logItems)
            {
                foreach (FileInfo logFileInfo in logItem.Files)
                {
                    if (!logFileInfo.Exists)
                    {
                        if (logItem.IsCheckedValueForUpdate)
                        {
                            logItem.IniFileLines = new List<string>();

                            if (logItem.IniType == IniFileType.DeviceIni)
                                logItem.IniFileLines.Add(_devicesIniValue);
                            else
                                logItem.IniFileLines.Add(_proxiesIniValue);
                        }
                    }
                    else
                    {
                        // Each copy of a merged row is edited from its own lines.
                        logItem.IniFileLines = File.ReadAllLines(logFileInfo.FullName).ToList();
                        // Recomputed per file, because the header position can differ between
                        // copies of a merged proxies row.
                        logItem.IndexOfLogging = logItem.IniFileLines.IndexOf(logItem.IniType == IniFileType.DeviceIni ? "[Logging]" : "[ProxySrvLogging]");
                        if (!logItem.IsCheckedOriginalValue && logItem.IsCheckedValueForUpdate)
                        {
                            if (logItem.IniType == IniFileType.DeviceIni)
                            {
                                if (!logItem.IniFileLines.Contains(_devicesIniValue))
                                    logItem.IniFileLines.Insert(0, _devicesIniValue);
                            }
                            else
                            {
                                if (!logItem.IniFileLines.Contains(_proxiesIniValue))
                                    logItem.IniFileLines.Insert(0, _proxiesIniValue);
                            }
                        }
                        else if (logItem.IsCheckedOriginalValue && !logItem.IsCheckedValueForUpdate)
                        {
                            if (logItem.IniType == IniFileType.DeviceIni)
                            {
                                if (logItem.IniFileLines.Contains("[Logging]"))
                                {
                                    // IndexOfLogging points at the header in the lines just read.
                                    logItem.IniFileLines.RemoveRange(logItem.IndexOfLogging, 2);
                                }
                            }
                            else
                            {
                                if (logItem.IniFileLines.Contains("[ProxySrvLogging]"))
                                {
                                    // Eight lines equals the four two-line sections of the proxies
                                    // template. Example: a header at index 0 removes indices 0
                                    // through 7.
                                    logItem.IniFileLines.RemoveRange(logItem.IndexOfLogging, 8);
                                }
                            }
                        }
                    }

                    //Create temp directories for Proxy.ini changes
                    if (!logFileInfo.Exists)
                        IOManager.Instance.CreateDirectory(logFileInfo.DirectoryName);

                    // CreateText creates or truncates the file, so the file ends up holding
                    // exactly IniFileLines. An empty list leaves an empty file.
                    using (StreamWriter updatedLogFile = logFileInfo.CreateText())
                    {
                        if (logItem.IniFileLines.Count > 0)
                            foreach (string line in logItem.IniFileLines)
                                updatedLogFile.WriteLine(line);
                        else
                            updatedLogFile.Write("");
                    }
                }
                // Updated only after all of the row's files are written, so later change checks
                // and the parallel Recording Server task see the row as saved.
                logItem.IsCheckedOriginalValue = logItem.IsCheckedValueForUpdate;
            }
        }

        /// <summary>
        /// Reloads each written file and refreshes the header index, lines and
        /// IsCheckedValueForUpdate from disk. For a row with several files, the values from the
        /// last file remain. Example: a freshly enabled devices file reads "[Logging]" at index 0
        /// and "Level=5" at index 1, giving true.
        /// </summary>
        private void UpdateIniFiles(List<LogLevelItemMetadata> logItems)
        {
            string devicesLoggingText = "[Logging]";
            string proxiesLoggingText = "[ProxySrvLogging]";

            foreach (LogLevelItemMetadata item in logItems)
            {
                foreach (FileInfo logFileInfo in item.Files)
                {
                    // SaveIniFiles creates every file listed in Files, so each one can be read
                    // here.
                    List<string> updatedIniFileLines = File.ReadAllLines(logFileInfo.FullName).ToList();

                    if (updatedIniFileLines.Contains(devicesLoggingText) || updatedIniFileLines.Contains(proxiesLoggingText))
                    {
                        int loggingIndex = -1;
                        if (item.IniType == IniFileType.DeviceIni)
                        {
                            loggingIndex = updatedIniFileLines.IndexOf(devicesLoggingText);
                        }
                        else
                        {
                            loggingIndex = updatedIniFileLines.IndexOf(proxiesLoggingText);
                        }

                        item.IndexOfLogging = loggingIndex;
                        item.IniFileLines = updatedIniFileLines;
                        item.IsCheckedValueForUpdate = updatedIniFileLines[loggingIndex + 1]?.Contains("5") ?? false;
                    }
                    else
                    {
                        item.IndexOfLogging = -1;
                        item.IniFileLines = updatedIniFileLines;
                        item.IsCheckedValueForUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one fixed registry entry under the device drivers key. Only its DWord value
        /// determines and stores the checkbox state; the string value is not read or written by
        /// this view model.
        /// </summary>
        private void GetRegistryLogsInformation()
        {
            TableCheckBoxItem interopTraceCategoryViewModel = new TableCheckBoxItem
            {
                Text = "Device Drivers",
                CheckBoxText = "All",
                IsExpanded = true
            };

            var entry = new RegistryEntry
            {
                Category = "Device Drivers",
                Key = @"SOFTWARE\VideoOS\DeviceDrivers",
                Values = new List<RegistryValue>
                    {
                        new RegistryValue("TraceInteropCalls", Microsoft.Win32.RegistryValueKind.DWord, "0"),
                        new RegistryValue("TraceInteropDirectory", Microsoft.Win32.RegistryValueKind.String, @"C:\Temp\InteropTrace")
                    }
            };

            // Read once at load time; the result becomes both the checkbox and its original value.
            bool isChecked = GetRegistryLogLevelValue(entry);

            TableCheckBoxItem registryLogItemViewModel = new TableCheckBoxItem
            {
                Text = "TraceInteropCalls",
                IsChecked = isChecked,
                Metadata = new LogLevelItemMetadata
                {
                    IsRegistryLog = true,
                    RegistryEntry = entry,
                    IsCheckedOriginalValue = isChecked
                }
            };

            interopTraceCategoryViewModel.AddChild(registryLogItemViewModel);

            RegistryLogLevelsCollection = new ObservableCollection<TableCheckBoxItem> { interopTraceCategoryViewModel };
        }

        /// <summary>
        /// Returns on the first DWord value: "0" gives false and any other string gives true, e.g.
        /// "1". Values of other kinds are skipped, and an entry with no DWord value gives false.
        /// </summary>
        private bool GetRegistryLogLevelValue(RegistryEntry entry)
        {
            foreach (RegistryValue registryValue in entry.Values)
            {
                string value = RegistryHelper.GetLoggingRegistryKeyValue(entry.Key, registryValue);
                switch (registryValue.Kind)
                {
                    case Microsoft.Win32.RegistryValueKind.DWord:
                        return value != "0";
                    case Microsoft.Win32.RegistryValueKind.None:
                        break;
                    case Microsoft.Win32.RegistryValueKind.Unknown:
                        break;
                    case Microsoft.Win32.RegistryValueKind.String:
                        break;
                    case Microsoft.Win32.RegistryValueKind.ExpandString:
                        break;
                    case Microsoft.Win32.RegistryValueKind.Binary:
                        break;
                    case Microsoft.Win32.RegistryValueKind.MultiString:
                        break;
                    case Microsoft.Win32.RegistryValueKind.QWord:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Visits the parents and one level of children; the parent rows have no metadata and are
        /// skipped by UpdateRegistryLogItem.
        /// </summary>
        private void UpdateRegistryLogLevels()
        {
            foreach (TableCheckBoxItem item in RegistryLogLevelsCollection)
            {
                UpdateRegistryLogItem(item);
                if (item.HasChildren)
                    foreach (TableCheckBoxItem child in item.Children)
                        UpdateRegistryLogItem(child);
            }
        }

        /// <summary>
        /// Writes the checked state to every DWord value of the entry and then updates the
        /// original, so the next UpdateContentChanged sees the row as saved.
        /// </summary>
        private void UpdateRegistryLogItem(TableCheckBoxItem item)
        {
            if (item.Metadata is LogLevelItemMetadata metadata)
            {
                if (item.IsChecked != metadata.IsCheckedOriginalValue)
                {
                    foreach (var entry in metadata.RegistryEntry.Values)
                    {
                        if (entry.Kind == Microsoft.Win32.RegistryValueKind.DWord)
                        {
                            RegistryHelper.SetLoggingRegistryKeyValue(metadata.RegistryEntry.Key, entry.Name, item.IsChecked);
                            metadata.IsCheckedOriginalValue = item.IsChecked;
                        }
                    }
                }
            }
        }

        #endregion Private Methods
    }
}

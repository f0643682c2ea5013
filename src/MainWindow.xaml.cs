/*
 * Hosts the main tool window. It starts a log, binds to a lazily created view model, and hooks the
 * Win32 message loop so that a second instance's broadcast brings this window forward with a
 * warning. The hook is added once the window handle exists and removed when the window closes.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using VideoOS.Diagnostics.Tool.MVVM;
using VideoOS.Diagnostics.Tool.UI.Controls;
using VideoOS.Diagnostics.Tools.Core.Commandline;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : VideoOSWindow
    {
        HwndSource _hwndSource;

        private MainViewModel _mainViewModel;
        /// <summary>
        /// The view model is created on first access and then reused, so the DataContext assignment
        /// and later callers share one instance.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get
            {
                if (_mainViewModel == null)
                {
                    _mainViewModel = new MainViewModel(this);
                }
                return _mainViewModel;
            }
        }

        public MainWindow()
        {
            InitializeComponent();
            InitializeLogger();
            DataContext = MainViewModel;            
        }

        private void InitializeLogger()
        {
            Logger.CreateLog();
            // The logged version is the file version of the running assembly.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            Logger.LogInfo("Diagnostics tool version {0} starting...", version);
        }

        /// <summary>
        /// Other messages pass through: handled stays false and zero is returned, so WPF still
        /// processes them.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Message interpretation
            if (msg == NativeMethods.WM_BRINGDIAGNOSTICSTOOLTOFRONT)
            {
                Activate();
                if (WindowState == WindowState.Minimized)
                {
                    WindowState = WindowState.Normal;
                }
                MainViewModel.ShowMessageBox(CustomMessageBox.MessageBoxType.Warning, "Instance of the diagnostics tool is already running", "", new string[] { "OK" });
            }

            return IntPtr.Zero;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The window handle exists only once the source is initialized, which is why the hook
            // is attached here rather than in the constructor.
            _hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            if (_hwndSource != null)
            {
                _hwndSource.AddHook(WndProc);
            }
        }

        private void VideoOSWindow_Closed(object sender, EventArgs e)
        {
            // Any failure while removing the hook is swallowed, so closing never throws from here.
            try
            {               
                if (_hwndSource != null)
                {
                    _hwndSource.RemoveHook(WndProc);
                }
            }
            catch
            {
            }
        }
    }
}

/*
 * Starts the tool either as a window or as a console collector, depending on the command line.
 * With no arguments it takes a named mutex and opens the main window. If another process holds the
 * mutex, it instead broadcasts a registered window message so that process brings its window
 * forward. A single argument must be a path to a .mclog file, whose configuration replaces the
 * shared global system data before the window opens. More arguments are parsed as /name:value
 * switches and handed to the command-line collection, and a malformed switch ends the process with
 * an error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using VideoOS.Diagnostics.Tool.UI;
using VideoOS.Diagnostics.Tools.Core.Commandline;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.OEM;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;
using VideoOS.Platform.UI.Controls;
using Environment = VideoOS.Platform.SDK.Environment;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Diagnostics.Tool
{   
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prints the switch reference to the console that Main attaches. Its only caller is the
        /// single-argument path, just before the process exits.
        /// </summary>
        static void ShowConsoleHelp()
        {
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("            /LOGS   Initializes collection of logs with time period specified");
            Console.WriteLine("                    in the format: 1d, 1w, 1m, where 'd' = days, 'w' = weeks, 'm' = months");
            Console.WriteLine("");
            Console.WriteLine("/INCLUDEMINIDUMPS   Specifies whether minidumps created by services should be included in the collection");
            Console.WriteLine("");
            Console.WriteLine("     /EVENTVIEWER   Initializes the collection of windows event viewer logs");
            Console.WriteLine("                    separated by commas no spaces (Application, Security, Setup, System)");
            Console.WriteLine("");
            Console.WriteLine("              /DB   Initializes the collection of the surveillance SQL database located on the machine");
            Console.WriteLine("");
            Console.WriteLine("     /DBLOGSERVER   Initializes the collection of the log setver SQL database located on the machine");
            Console.WriteLine("");
            Console.WriteLine("     /INCLUDELIST   Specifies the path to a txt document containing file or folder paths");
            Console.WriteLine("                    that should be included in the collection");
        }

        /// <summary>
        /// Lets this windowed process write to an existing console. Main passes -1, which attaches
        /// to the parent process's console, so output appears in the launching shell.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool AttachConsole(int processId);

        /// <summary>
        /// WPF needs the single-threaded apartment on the UI thread. Index 0 of the argument array
        /// is the executable path, so one element means the user gave no arguments.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            if (System.Environment.GetCommandLineArgs() == null ||
                System.Environment.GetCommandLineArgs().Count() <= 1)
            {
                InitApplicationWithUI();
            }
            else
            {
                //Commandline
                AttachConsole(-1);
                // The log is created first, so the raw arguments are recorded even if parsing
                // later exits the process.
                Logger.CreateLog();
                foreach (string arg in System.Environment.GetCommandLineArgs())
                {
                    Logger.LogInfo("Arguments: {0}", arg);
                }

                // Registers a configuration for this machine under the home site in the shared
                // global data. The .mclog branch below discards it through Reset.
                GlobalSystemData.Instance.TryAdd(MFASitesManager.Instance.CreateHomeSite(), new SystemConfiguration(System.Environment.MachineName));
                UIConsoleManagerService.Instance.IsCommandLine = true;
                // The lazy name group stops at the first colon and the value takes the rest, so
                // /INCLUDELIST:C:\list.txt gives name INCLUDELIST and value C:\list.txt. A match
                // needs a colon followed by at least one character.
                var switchPattern = new Regex("/(?<name>.+?):(?<val>.+)");
                var argPairs = new Dictionary<string, string>();

                // Exactly one user argument is treated only as a report file. A lone switch such
                // as /LOGS:1w therefore ends here with the help text instead of reaching the
                // switch loop.
                if (System.Environment.GetCommandLineArgs().Count() == 2)
                {
                    // Check if file can be opened
                    Regex reportPathPattern = new Regex(@"^([a-z]|[A-Z]):\\.*\.mclog$");
                    // The pattern needs a drive letter, a colon and a backslash at the start and a
                    // lowercase .mclog ending. D:\out\site.mclog matches, but a relative path or
                    // site.MCLOG does not.
                    Match argumentMatch = reportPathPattern.Match(System.Environment.GetCommandLineArgs()[1]);

                    if (argumentMatch.Success)
                    {
                        var keyValuePair = ConfigurationReader.OpenConfiguration(System.Environment.GetCommandLineArgs()[1]);
                        // Reset drops the home-site entry added above, so the window shows only
                        // the configuration read from the file.
                        GlobalSystemData.Reset();
                        GlobalSystemData.Instance.TryAdd(keyValuePair.Key, keyValuePair.Value);
                        InitApplicationWithUI();
                        return;
                    }

                    ShowConsoleHelp();
                    // Environment.Exit ends the process here, so the loop below never sees the
                    // single argument.
                    System.Environment.Exit((int)ExitCode.WrongConfigurationFile);
                }

                for (int i = 1; i < System.Environment.GetCommandLineArgs().Count(); i++)
                {
                    string arg = System.Environment.GetCommandLineArgs()[i];

                    Match m = switchPattern.Match(arg);
                    // A switch name given twice is an invalid argument, as any other bad format.
                    if (m.Success && !argPairs.ContainsKey(m.Groups[1].Value))
                    {
                        //Properly written commandline argument. Split into a key-value-pair
                        argPairs.Add(m.Groups[1].Value, m.Groups[2].Value);
                    }
                    // Give up on parameters from Visual Studio debugger (e.g. full path to DiagnosticsTool.exe.)
                    else if (arg != new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath && !arg.Contains("Diagnostics tool") && !arg.Contains("Diagnostics%20Tool"))
                    {
                        // Exiting here means no collection runs, even when earlier switches were
                        // valid. Arguments that match the skip tests above are ignored silently
                        // instead.
                        Logger.LogToConsole(LogLevel.Error, "Invalid argument format: {0}", arg);
                        System.Environment.Exit((int) ExitCode.FormatError);
                    }
                }

                // The dictionary can be empty here only when every argument was skipped by those
                // tests. In that case nothing is collected and only an error is logged.
                if (argPairs != null && argPairs.Count() > 0)
                {
                    CommandLine.Instance.RunCollection(argPairs);
                }
                else
                {
                    Logger.LogToConsole(LogLevel.Error, "No arguments have been specified");
                }
            }
        }

        /// <summary>
        /// Runs the WPF application on this thread until its window closes, guarded by the named
        /// mutex so that only one windowed instance runs at a time.
        /// </summary>
        private static void InitApplicationWithUI()
        {
            UIConsoleManagerService.Instance.IsCommandLine = false;
            // Constructing App sets Application.Current and loads the App.xaml resources that
            // SetOEMAttributes later writes into.
            App app = new App();

            // A zero timeout never blocks: it reports at once whether this process holds the mutex
            // that all starting processes open by name.
            if (mutex.WaitOne(TimeSpan.Zero, true)) 
            {
                // Attached before the window is created, so the window's own assemblies resolve too.
                // Assemblies are resolved from embedded resources named after the requested simple
                // name. For example, a request for "Foo" reads
                // "VideoOS.Diagnostics.Tools.DiagnosticsTool.EmbededResources.Foo.dll".
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    // We need the executing assembly to enumerate embedded resources
                    Assembly executing = Assembly.GetExecutingAssembly();
                    AssemblyName assemblyName = new AssemblyName(args.Name);
                    string resourceName = "VideoOS.Diagnostics.Tools.DiagnosticsTool.EmbededResources." + assemblyName.Name + ".dll";

                    using (var stream = executing.GetManifestResourceStream(resourceName))
                    {
                        // A name with no embedded resource, such as a satellite resources assembly,
                        // is left to the default lookup.
                        if (stream == null)
                        {
                            return null;
                        }

                        // Read the bytes from the resource into a byte array
                        byte[] assemblyData = new byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);

                        // Load the bytes into an assembly and return it
                        return Assembly.Load(assemblyData);
                    }
                };

                mainWindow = new MainWindow();

                //Handle OEM colors
                SetOEMAttributes(mainWindow);

                // Run blocks until the application shuts down, so the mutex is released only after
                // the window closes, which lets a later start take it.
                app.Run(mainWindow);
                mutex.ReleaseMutex();
            }
            else
            {
                // The broadcast reaches every top-level window, and the running instance's hook
                // restores and activates its window. This process then returns without showing a
                // window.
                NativeMethods.PostMessage(
                NativeMethods.HWND_BROADCAST,
                NativeMethods.WM_BRINGDIAGNOSTICSTOOLTOFRONT,
                IntPtr.Zero,
                IntPtr.Zero);
                Logger.LogInfo("The user tried to open a second instance of the diagnosticsTool");
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
        }

        /// <summary>
        /// Initializes the SDK environments and then builds eleven shades that share the OEM
        /// primary hue and saturation but use fixed lightness values. It pushes them into the
        /// framework palette, forces the Light theme and stores the same shades under VideoOSColorP
        /// keys.
        /// </summary>
        private static void SetOEMAttributes(VideoOSWindow window)
        {
            Environment.Initialize();

            VideoOS.Platform.SDK.UI.Environment.Initialize();

            // The text is read as hue in degrees, then saturation and lightness in percent, for
            // example 210, 80, 40. Text that does not parse leaves every component at 1.0.
            HSLColor primaryColor = new HSLColor((string)OemManager.Instance.ResourceItems["Primary_Color"]);

            if (primaryColor != null)
            {
                // Only lightness changes, so a primary of 210, 80, 40 gives P43 with hue 210/360,
                // saturation 0.8 and lightness 0.43. Each number in a name is the lightness in
                // percent.
                HSLColor P10 = new HSLColor(primaryColor) { L = 0.1d };
                HSLColor P13 = new HSLColor(primaryColor) { L = 0.13d };
                HSLColor P23 = new HSLColor(primaryColor) { L = 0.23d };
                HSLColor P28 = new HSLColor(primaryColor) { L = 0.28d };
                HSLColor P33 = new HSLColor(primaryColor) { L = 0.33d };
                HSLColor P43 = new HSLColor(primaryColor) { L = 0.43d };
                HSLColor P53 = new HSLColor(primaryColor) { L = 0.53d };
                HSLColor P63 = new HSLColor(primaryColor) { L = 0.63d };
                HSLColor P72 = new HSLColor(primaryColor) { L = 0.72d };
                HSLColor P85 = new HSLColor(primaryColor) { L = 0.85d };
                HSLColor P97 = new HSLColor(primaryColor) { L = 0.97d };

                // Setup Color Resources for the Client UI
                Dictionary<string, Color> frameworkColorResources = new Dictionary<string, Color>
                        {
                            { "Primary.Orbit", P10.ToRGBColor() },
                            { "Primary.Secondary", P13.ToRGBColor() },
                            { "Primary.Chameleon", P23.ToRGBColor() },
                            { "Primary.Electric", P28.ToRGBColor() },
                            { "Primary.MainEvent", P33.ToRGBColor() },
                            { "Primary.Primary", P43.ToRGBColor() },
                            { "Primary.Argentina", P53.ToRGBColor() },
                            { "Primary.Jazz", P63.ToRGBColor() },
                            { "Primary.Unicorn", P72.ToRGBColor() },
                            { "Primary.Summer", P85.ToRGBColor() },
                            { "Primary.AJA", P97.ToRGBColor() },
                        };

                // Initialize Color Resources in the UI
                Environment.InitializeUIFramework(frameworkColorResources);

                // Make sure Theme is Light
                EnvironmentManager.Instance.SendMessage(new Message("SmartClient.ChangeThemeCommand", VideoOS.Platform.Client.ThemeType.Light));

                //Add new color resource to windows for override
                window.Resources["VideoOSColorP10"] = Application.Current.Resources["VideoOSColorP10"] = P10.ToRGBColor();
                // Each shade goes into both the window and the application resources. Lookups
                // inside the window find the window entry first, while the application entry
                // serves elements outside it.
                window.Resources["VideoOSColorP13"] = Application.Current.Resources["VideoOSColorP13"] = P13.ToRGBColor();
                window.Resources["VideoOSColorP23"] = Application.Current.Resources["VideoOSColorP23"] = P23.ToRGBColor();
                window.Resources["VideoOSColorP28"] = Application.Current.Resources["VideoOSColorP28"] = P28.ToRGBColor();
                window.Resources["VideoOSColorP33"] = Application.Current.Resources["VideoOSColorP33"] = P33.ToRGBColor();
                window.Resources["VideoOSColorP43"] = Application.Current.Resources["VideoOSColorP43"] = P43.ToRGBColor();
                window.Resources["VideoOSColorP53"] = Application.Current.Resources["VideoOSColorP53"] = P53.ToRGBColor();
                window.Resources["VideoOSColorP63"] = Application.Current.Resources["VideoOSColorP63"] = P63.ToRGBColor();
                window.Resources["VideoOSColorP72"] = Application.Current.Resources["VideoOSColorP72"] = P72.ToRGBColor();
                window.Resources["VideoOSColorP85"] = Application.Current.Resources["VideoOSColorP85"] = P85.ToRGBColor();
                window.Resources["VideoOSColorP97"] = Application.Current.Resources["VideoOSColorP97"] = P97.ToRGBColor();
            }
        }

        /// <summary>
        /// Every starting process opens this same named mutex, and only the one that acquires it in
        /// InitApplicationWithUI shows a window.
        /// </summary>
        static readonly System.Threading.Mutex mutex = new System.Threading.Mutex(true, "VideoOS Diagnostics Tool");

        static MainWindow mainWindow = null;
    }
}

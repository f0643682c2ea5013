using System.Diagnostics;
using System.Reflection;
using System.Windows.Media.Imaging;
using VideoOS.Diagnostics.Tools.Core.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.OEM;

namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    public class AboutViewModel : ViewModelBase, ITabViewModel
    {
        #region fields

        /// <summary>
        /// Text fields start as empty strings so bindings show blank text when a resource key is
        /// absent; _aboutImage stays null in that case.
        /// </summary>
        private string _productVersion = string.Empty;
        private string _copyrightText = string.Empty;
        private BitmapImage _aboutImage;
        private string _hotfixLink = string.Empty;
        private RelayCommand<object> _hyperlinkHotfixesCommand;
        private string _supportLink = string.Empty;
        private RelayCommand<object> _hyperlinkSupportCommand;
        private string _kbLink = string.Empty;
        private RelayCommand<object> _hyperlinkKBCommand;

        #endregion

        #region constructor

        public AboutViewModel()
        {
            ProductVersion = GetVersionText();

            // Each resource is optional: a missing key leaves the default value untouched. A
            // present value must be a string, or the cast throws from the constructor.
            if (OemManager.Instance.ResourceItems.ContainsKey("Copyright"))
                CopyrightText = (string)OemManager.Instance.ResourceItems["Copyright"];
            if (OemManager.Instance.ResourceItems.ContainsKey("AboutPage_Image"))
                AboutImage = OemManager.Instance.GetBitmapFromResourceObject((System.Drawing.Image)OemManager.Instance.ResourceItems["AboutPage_Image"]);
            if (OemManager.Instance.ResourceItems.ContainsKey("Hotfix_Link"))
                HotfixLink = (string)OemManager.Instance.ResourceItems["Hotfix_Link"];
            if (OemManager.Instance.ResourceItems.ContainsKey("Support_Link"))
                SupportLink = (string)OemManager.Instance.ResourceItems["Support_Link"];
            if (OemManager.Instance.ResourceItems.ContainsKey("KB_Link"))
                KBLink = (string)OemManager.Instance.ResourceItems["KB_Link"];
        }

        #endregion
               
        #region ITabViewModel properties

        public string Header => "About";

        #endregion

        #region properties

        public string ProductVersion
        {
            get => _productVersion;
            set
            {
                _productVersion = value;
                // The name passed must match the property name exactly, or bound views will not
                // refresh.
                NotifyPropertyChanged("ProductVersion");
            }
        }
        public string CopyrightText
        {
            get => _copyrightText;
            set
            {
                _copyrightText = value;
                NotifyPropertyChanged("CopyrightText");
            }
        } 
        public BitmapImage AboutImage
        {
            get => _aboutImage;
            set
            {
                _aboutImage = value;
                NotifyPropertyChanged("AboutImage");
            }
        }
        public string HotfixLink
        {
            get => _hotfixLink;
            set
            {
                _hotfixLink = value;
                NotifyPropertyChanged("HotfixLink");
            }
        }
        public string SupportLink
        {
            get => _supportLink;
            set
            {
                _supportLink = value;
                NotifyPropertyChanged("SupportLink");
            }
        }
        public string KBLink
        {
            get => _kbLink;
            set
            {
                _kbLink = value;
                NotifyPropertyChanged("KBLink");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The ?? creates the command once, on first access, and returns the same instance
        /// afterwards. HotfixLink is read when the command runs, so a later change to the link
        /// takes effect. Any exception from Process.Start, for example on an empty link, is
        /// swallowed, so a click simply does nothing.
        /// </summary>
        public RelayCommand<object> HyperlinkHotfixesCommand => _hyperlinkHotfixesCommand ?? (_hyperlinkHotfixesCommand = new RelayCommand<object>(param => 
        {
            try
            {
                Process.Start(HotfixLink);
            }
            catch 
            {
                // Ignore
            } 
        }));
        /// <summary>
        /// Same lazy creation and silent failure as the hotfix command, using SupportLink.
        /// </summary>
        public RelayCommand<object> HyperlinkSupportCommand => _hyperlinkSupportCommand ?? (_hyperlinkSupportCommand = new RelayCommand<object>(param =>
        {
            try
            {
                Process.Start(SupportLink);
            }
            catch 
            {
                // Ignore
            }
        }));
        /// <summary>
        /// Same pattern again, using KBLink.
        /// </summary>
        public RelayCommand<object> HyperlinkKBCommand => _hyperlinkKBCommand ?? (_hyperlinkKBCommand = new RelayCommand<object>(param =>
        {
            try
            {
                Process.Start(KBLink);
            }
            catch 
            {
                // Ignore
            }
        }));
        #endregion


        #region private methods

        private string GetVersionText()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return @"Product version: " + info.FileVersion;
        }

        #endregion

        #region public methods

        public bool IsSafeToClose()
        {
            return true;
        }

        #endregion

    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace VideoOS.Diagnostics.Tools.Core.OEM
{
    /// <summary>
    /// The branding the tool shows: its company name, primary colour, copyright, support links
    /// and images. The tool ships the plainest branding; the images are blank.
    /// </summary>
    public sealed class OemManager
    {
        #region Singleton

        public static OemManager Instance { get; } = new OemManager();

        private OemManager()
        {
            ResourceItems = new Dictionary<string, object>
            {
                // "hue, saturation, lightness" in degrees and percent.
                { "Primary_Color", "210, 50, 40" },
                { "Copyright", "Copyright © " + CompanyName },
                { "Hotfix_Link", string.Empty },
                { "Support_Link", string.Empty },
                { "KB_Link", string.Empty },
                { "AboutPage_Image", new Bitmap(1, 1) },
            };
            CompanyLogoWithName = GetBitmapFromResourceObject(new Bitmap(1, 1));
        }

        #endregion Singleton

        #region Properties

        public string CompanyName => "VideoOS";

        public Dictionary<string, object> ResourceItems { get; }

        public BitmapImage CompanyLogoWithName { get; }

        #endregion Properties

        #region Public Methods

        public BitmapImage GetBitmapFromResourceObject(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the whole stream now, so it can be closed.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
        }

        #endregion Public Methods
    }
}

// Stand-in for the maker's SDK (VideoOS.Platform.SDK): start-up of the SDK environment, which here
// only keeps what it is given.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.Platform.SDK
{
    public static class Environment
    {
        /// <summary>
        /// Nothing is to be set up for the stand-in.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Puts each colour into the application's resources under its name.
        /// </summary>
        public static void InitializeUIFramework(Dictionary<string, Color> colorResources)
        {
            foreach (var colorResource in colorResources)
                Application.Current.Resources[colorResource.Key] = colorResource.Value;
        }
    }
}

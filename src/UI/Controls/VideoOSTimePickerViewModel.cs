/*
 * Computes the current culture's AM and PM designators, and whether its short time format uses a
 * 24-hour clock, once at construction. It derives from no base class and raises no change
 * notifications.
 */
using System;
using System.Linq;
using VideoOS.Diagnostics.Tool.UI.Common;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public class VideoOSTimePickerViewModel
    {
        public VideoOSTimePickerViewModel()
        {
            AMDesignator = new DateTime(1, 1, 1, 0, 0, 0).ToString("tt");
            PMDesignator = new DateTime(1, 1, 1, 23, 0, 0).ToString("tt");
            Is24Hour = new DateTime(1, 1, 1, 23, 0, 0).ToString("t").Contains("23");
        }

        public string AMDesignator
        {
            get;
            set;
        }

        public string PMDesignator
        {
            get;
            set;
        }

        public bool Is24Hour
        {
            get;
            set;
        }
    }
}

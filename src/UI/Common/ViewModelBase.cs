/*
 * Base for view models that raises PropertyChanged for a named property, defaulting to the calling
 * member's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Diagnostics.Tool.UI.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional invoke skips raising the event when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}

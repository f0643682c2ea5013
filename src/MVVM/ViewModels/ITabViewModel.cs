namespace VideoOS.Diagnostics.Tool.MVVM.ViewModels
{
    /// <summary>
    /// Interface for all TabViewModels.
    /// </summary>
    public interface ITabViewModel
    {
        /// <summary>
        /// Property to get the header for the tab.
        /// </summary>
        string Header { get; }
        /// <summary>
        /// Check if it is safe to close the window.
        /// </summary>
        /// <returns>Returns true if there are no ongoing task otherwise false.</returns>
        bool IsSafeToClose();
    }
}

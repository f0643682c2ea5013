namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    /// <summary>
    /// Message Manager that allows to send messages in the application.
    /// </summary>
    public sealed class MessageManager
    {
        /// <summary>
        /// Lazy creation with no lock, so two threads calling Instance at the same time could each
        /// create an instance.
        /// </summary>
        private static MessageManager _messageManager;

        /// <summary>
        /// The instance of the MessageManager (Singleton).
        /// </summary>
        public static MessageManager Instance
        {
            get
            {
                if (_messageManager == null)
                {
                    _messageManager = new MessageManager();
                }
                return _messageManager;
            }
        }
    }
}

// Stand-in for the maker's SDK (VideoOS.Platform): the message hub that hands a message to the
// receivers registered for its id.
using System.Collections.Generic;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    /// <summary>
    /// Handles one message; the stand-in passes null for both identifiers.
    /// </summary>
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);

    /// <summary>
    /// Delivers each sent message to the receivers registered for its id.
    /// </summary>
    public class EnvironmentManager
    {
        #region fields
        private readonly List<KeyValuePair<MessageIdFilter, MessageReceiver>> _receivers = new List<KeyValuePair<MessageIdFilter, MessageReceiver>>();
        #endregion

        public static EnvironmentManager Instance { get; } = new EnvironmentManager();

        /// <summary>
        /// Registers the receiver for the filter's message id; the returned object names the registration.
        /// </summary>
        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter)
        {
            var registration = new KeyValuePair<MessageIdFilter, MessageReceiver>(filter, receiver);
            _receivers.Add(registration);
            return registration;
        }

        /// <summary>
        /// Removes the registration that RegisterReceiver returned; its receiver gets no more messages.
        /// </summary>
        public void UnRegisterReceiver(object registration)
        {
            if (registration is KeyValuePair<MessageIdFilter, MessageReceiver> receiver)
                _receivers.Remove(receiver);
        }

        public void SendMessage(Message message)
        {
            foreach (var registration in _receivers.ToArray())
            {
                if (registration.Key.MessageId == message.MessageId)
                    registration.Value(message, null, null);
            }
        }
    }
}

// Stand-in for the maker's SDK (VideoOS.Platform.Messaging): the message id a receiver listens to.
namespace VideoOS.Platform.Messaging
{
    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; }
    }
}

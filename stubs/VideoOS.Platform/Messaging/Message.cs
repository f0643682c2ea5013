// Stand-in for the maker's SDK (VideoOS.Platform.Messaging): a message with its id; no receiver
// here reads its data.
namespace VideoOS.Platform.Messaging
{
    public class Message
    {
        public Message(string messageId, object data)
        {
            MessageId = messageId;
        }

        public string MessageId { get; }
    }
}

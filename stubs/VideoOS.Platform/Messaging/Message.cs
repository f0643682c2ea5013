// Stand-in for the maker's SDK (VideoOS.Platform.Messaging): a message with its id and data.
namespace VideoOS.Platform.Messaging
{
    public class Message
    {
        public Message(string messageId, object data)
        {
            MessageId = messageId;
            Data = data;
        }

        public string MessageId { get; }

        public object Data { get; }
    }
}

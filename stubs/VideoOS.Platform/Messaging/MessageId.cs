// Stand-in for the maker's SDK (VideoOS.Platform.Messaging): the message ids the program listens to.
namespace VideoOS.Platform.Messaging
{
    public static class MessageId
    {
        public static class SmartClient
        {
            public const string ThemeChangedIndication = "SmartClient.ThemeChangedIndication";
        }
    }
}

using System;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class XmlHelper
    {
        public static void Serialize<T>(T value, string path)
        {
            throw new NotImplementedException();
        }

        public static T Deserialize<T>(string path)
        {
            throw new NotImplementedException();
        }
    }
}

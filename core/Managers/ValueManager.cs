using System;

namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    public static class ValueManager
    {
        /// <summary>
        /// A number of bytes in the largest unit that keeps it at one or more.
        /// </summary>
        public static string ConvertToReadableUnitString(double bytes)
        {
            throw new NotImplementedException();
        }
    }
}

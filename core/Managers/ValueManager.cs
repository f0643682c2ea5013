namespace VideoOS.Diagnostics.Tools.Core.Managers
{
    public static class ValueManager
    {
        #region Private Fields

        private static readonly string[] _units = { "B", "KB", "MB", "GB", "TB", "PB" };

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// A number of bytes in the largest unit that keeps it at one or more.
        /// For example 1610612736 gives "1.5 GB".
        /// </summary>
        public static string ConvertToReadableUnitString(double bytes)
        {
            int unit = 0;
            while (bytes >= 1024 && unit < _units.Length - 1)
            {
                bytes /= 1024;
                unit++;
            }
            return string.Format("{0:0.##} {1}", bytes, _units[unit]);
        }

        #endregion Public Methods
    }
}

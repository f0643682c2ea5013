/*
 * Hands out the home site through one shared instance: a new Site named by Environment.MachineName
 * and holding nothing else, made on each call.
 */
namespace VideoOS.Diagnostics.Tools.Core.MFASites
{
    public sealed class MFASitesManager
    {
        #region Singleton

        public static MFASitesManager Instance { get; } = new MFASitesManager();

        /// <summary>
        /// Private, so Instance is the only object of this class.
        /// </summary>
        private MFASitesManager()
        {
        }

        #endregion Singleton

        #region Public Methods

        /// <summary>
        /// The home site is the local machine.
        /// </summary>
        public Site CreateHomeSite()
        {
            return Site.CreateEmptySite();
        }

        #endregion Public Methods
    }
}

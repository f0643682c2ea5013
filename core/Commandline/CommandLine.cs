using System;
using System.Collections.Generic;

namespace VideoOS.Diagnostics.Tools.Core.Commandline
{
    /// <summary>
    /// Log collection from the command line, without a window.
    /// </summary>
    public sealed class CommandLine
    {
        #region Singleton

        public static CommandLine Instance { get; } = new CommandLine();

        private CommandLine()
        {
        }

        #endregion Singleton

        #region Public Methods

        /// <summary>
        /// Collects what the switches ask for. Keys are the switch names as typed, without the
        /// slash; values are the text after the first colon.
        /// </summary>
        public void RunCollection(Dictionary<string, string> args)
        {
            throw new NotImplementedException();
        }

        #endregion Public Methods
    }
}

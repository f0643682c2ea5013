/*
 * Checks that IOManager's validators report each invalid character once, in order of first
 * appearance, for a case number and for a folder path.
 */
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Managers;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class IOManagerTests
    {
        // As LogAndDiagnosticsCollectLogsViewModel.ValidatePaths checks the case number and folder.

        [Fact]
        public void InvalidCharactersAreListedOnceEach()
        {
            // The colon appears twice in this name but must be listed only once.
            Assert.True(IOManager.Instance.ContainsInvalidFileNameCharacters(@"MSC12:34\56:", out List<char> inName));
            Assert.Equal(new List<char> { ':', '\\' }, inName);
            // Colon and backslash are allowed in a path, so only the angle brackets are reported.
            Assert.True(IOManager.Instance.ContainsInvalidPathCharacters(@"C:\Logs<1>", out List<char> inPath));
            Assert.Equal(new List<char> { '<', '>' }, inPath);
        }
    }
}

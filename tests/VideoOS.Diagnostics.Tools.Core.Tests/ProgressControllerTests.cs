using System;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.Threading;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class ProgressControllerTests
    {
        [Fact]
        public void CancelFromTheWindowReachesTheWorkListeningThroughTheService()
        {
            // The work subscribes as the tabs do, the window cancels as MainViewModel does.
            UIConsoleManagerService.Instance.GetProgressController().Reset();
            int canceled = 0;
            EventHandler handler = (sender, e) => canceled++;
            UIConsoleManagerService.Instance.GetProgressController().Canceled += handler;

            ProgressController.Instance.Cancel();
            UIConsoleManagerService.Instance.GetProgressController().Canceled -= handler;

            Assert.Equal(1, canceled);
            Assert.True(UIConsoleManagerService.Instance.GetIsCancelled());
        }
    }
}

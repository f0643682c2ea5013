/*
 * Writes a two-row debug capture to a temporary file with XmlHelper.Serialize and reads it back as
 * an ObservableCollection. It then compares timestamp, process name, process ID and message row by
 * row, in order, so saving and then opening a capture must keep every field unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Diagnostics.Tools.Core.Helpers;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class DebugMonitorTests
    {
        // As DebugMonitorViewModel.StopAndSaveDebugMessages saves a capture and Worker_DoWork opens it.

        [Fact]
        public void SavedCaptureOpensWithTheSameRows()
        {
            // Milliseconds are set so that the comparison also checks that the sub-second part of
            // Timestamp survives the round trip.
            var time = new DateTime(2024, 5, 17, 10, 30, 15, 250, DateTimeKind.Local);
            // The messages hold the XML markup characters <, > and & and two control characters,
            // which the saved file must carry back unchanged.
            var capture = new List<DebugOutput>
            {
                new DebugOutput(time, "Camera driver", 4120, "Connected <main stream>"),
                new DebugOutput(time.AddSeconds(2), "Camera driver - 2", 4188, "Frame \u0001\u001b lost & retried")
            };
            // A unique temp name keeps parallel runs apart, and the finally block removes the file
            // even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mddm");
            try
            {
                XmlHelper.Serialize(capture, path);
                var opened = XmlHelper.Deserialize<ObservableCollection<DebugOutput>>(path);

                Assert.Equal(
                    capture.Select(o => (o.Timestamp, o.ProcessName, o.ProcessID, o.Message)),
                    opened.Select(o => (o.Timestamp, o.ProcessName, o.ProcessID, o.Message)));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

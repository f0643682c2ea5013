/*
 * Writes a minimal .exe.config with the given appSettings to a temp file and drives ConfigFile
 * through reading its log switches and toggling one. GetLogLevels returns false with an empty list
 * when no switch is found. ToggleLogLevel writes the item's IsCheckedValueForUpdate back to the
 * file and then records it as IsCheckedOriginalValue.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace VideoOS.Diagnostics.Tools.Core.Tests
{
    public class LogLevelsTests
    {
        // As LogLevelsViewModel reads a service's switches and saves the one the user checked.

        private static ConfigFile WriteConfigFile(string settings)
        {
            // A random temp name keeps tests apart, and each test deletes its file at the end.
            string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe.config");
            File.WriteAllText(fileName, $"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n  <appSettings>\n{settings}\n  </appSettings>\n</configuration>\n");
            return new ConfigFile { FileName = fileName };
        }

        [Fact]
        public void SwitchTurnedOnIsOnWhenReadBack()
        {
            // Of these two settings, only DebugLogging must be reported as a switch; Port must
            // stay out of the list.
            ConfigFile configFile = WriteConfigFile("    <add key=\"Port\" value=\"8080\" />\n    <add key=\"DebugLogging\" value=\"false\" />");

            Assert.True(configFile.GetLogLevels(out List<LogLevelItem> items));
            LogLevelItem item = Assert.Single(items);
            Assert.Equal("DebugLogging", item.DisplayName);
            Assert.False(item.LogLevelValue);

            item.Metadata.IsCheckedValueForUpdate = true;
            ConfigFile.ToggleLogLevel(item.Metadata);

            // After the toggle, the value checked for update becomes the new original value.
            Assert.True(item.Metadata.IsCheckedOriginalValue);
            Assert.True(configFile.GetLogLevels(out List<LogLevelItem> readBack));
            Assert.True(Assert.Single(readBack).LogLevelValue);
            // Settings that are not switches must survive the rewrite unchanged.
            Assert.Contains("<add key=\"Port\" value=\"8080\" />", File.ReadAllText(configFile.FileName));
            File.Delete(configFile.FileName);
        }

        [Fact]
        public void FileWithoutSwitchesGivesNone()
        {
            ConfigFile configFile = WriteConfigFile("    <add key=\"Port\" value=\"8080\" />\n    <add key=\"LogFolder\" value=\"C:\\Logs\" />");

            Assert.False(configFile.GetLogLevels(out List<LogLevelItem> items));
            Assert.Empty(items);
            File.Delete(configFile.FileName);
        }
    }
}

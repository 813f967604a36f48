/*
 * Checks that both loggers write lines with an upper-case level prefix. The service logger writes
 * into the OEM log folder under common application data; a text logger writes into its given
 * folder, under a file name whose %…% part is a date format.
 */
using System;
using System.IO;
using VideoOS.Reporting.Web.Plugin.Base;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    public class LoggingTests
    {
        public LoggingTests()
        {
            _ = Port;
        }

        [Fact]
        public void ServiceLogger_WritesToTheOemLogFolder()
        {
            // A unique line, so the test finds its own entry in a log file that other tests also
            // write to.
            string line = "Logging test " + Guid.NewGuid();
            ServiceLogger.Instance.LogToServerLog(line, LogType.Information);
            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ExampleOEM", "ReportWebServerLogs", "ReportServerLog.log");
            // Opened with FileShare.ReadWrite, so reading doesn't fail while the logger still has
            // the file open for writing.
            using (var log = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("INFO " + line, log.ReadToEnd());
            }
        }

        [Fact]
        public void TextLogger_PutsTheFileInItsFolderUnderTheDatedName()
        {
            string folder = Path.Combine(Path.GetTempPath(), "text-logger-" + Guid.NewGuid().ToString("N"));
            // The %yyyyMMdd% part of the name is replaced by today's UTC date, and .log is
            // appended.
            new TextLogger("Report%yyyyMMdd%", folder).Log(0, "dated", LogType.Warning);
            Assert.Contains("WARNING dated", File.ReadAllText(Path.Combine(folder, "Report" + DateTime.UtcNow.ToString("yyyyMMdd") + ".log")));
        }
    }
}

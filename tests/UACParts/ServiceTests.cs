/*
 * Starts and stops the management server's service through AppMain and reads the result from
 * services.json in the state folder, where the status text is keyed by the service name.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Server.UACParts;
using VideoOS.Common.Integration;
using Xunit;

namespace Tests.UACParts
{
    /// <summary>START and STOP: the management server's service through ServerLogic, on the service control stand-in.</summary>
    [Collection("StandInState")]
    public class ServiceTests
    {
        [Fact]
        public void StopThenStart_StopsAndStartsTheManagementServerService()
        {
            using (var state = new StandInState())
            {
                Assert.True(new AppMain().StopService(false));
                Assert.Equal("Stopped", StatusOf(state.Folder));
                Assert.True(new AppMain().StartService(false));
                Assert.Equal("Running", StatusOf(state.Folder));
            }
        }

        [Fact]
        public void StartingARunningService_ShowsTheNotStartedMessage()
        {
            using (var state = new StandInState())
            {
                // StartService returns false only after the box it shows is closed, so the
                // assertion runs inside the action.
                string shown = MessageBoxes.TextShownBy(() => Assert.False(new AppMain().StartService(false)));

                Assert.StartsWith(string.Format(TextResources.TrayIconServiceStatusNotStarted, "The service is already running."), shown);
                Assert.Equal("Running", StatusOf(state.Folder));
            }
        }

        /// <summary>
        /// Also used by RestoreTests to check the service is running again after a restore.
        /// </summary>
        internal static string StatusOf(string stateFolder) =>
            (string)JObject.Parse(File.ReadAllText(Path.Combine(stateFolder, "services.json")))[OemResources.Instance.Server.ServiceName];
    }
}

/*
 * Runs the failover action with only its action word and checks the wizard it opens: a 100 ms
 * timer waits for the wizard, copies the text of its top-level controls, then cancels it so
 * RunServerFailover returns and the text can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Server.UACParts;
using VideoOS.Server.Failover.Configurator;
using Xunit;

namespace Tests.UACParts
{
    [Collection("StandInState")]
    public class FailoverTests
    {
        [Fact]
        public void ActionWordAlone_OpensWizardThatReachesTheConfiguredManagementServer()
        {
            using (new StandInState())
            using (var timer = new Timer { Interval = 100 })
            {
                string shown = null;
                timer.Tick += (s, e) =>
                {
                    Form wizard = Application.OpenForms.OfType<FailoverWizardForm>().FirstOrDefault();
                    if (wizard == null)
                        return;
                    timer.Stop();
                    shown = string.Join("\n", wizard.Controls.Cast<Control>().Select(control => control.Text));
                    ((Button)wizard.CancelButton).PerformClick();
                };
                timer.Start();

                AppMain.RunServerFailover(new List<string> { "CONFIGUREMANAGEMENTSERVERFAILOVER" });

                // localhost:8080 is the management server name and port that ServerConfigTests
                // reads from the sample configuration.
                Assert.Contains("Management server localhost:8080", shown);
            }
        }
    }
}

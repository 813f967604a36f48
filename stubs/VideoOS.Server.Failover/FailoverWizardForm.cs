// Stand-in for the outside failover configurator: its wizard. The first page shows the management
// server and database reached through the IServerAccess, the second asks for the failover server;
// Finish writes the configuration.
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Server.Failover.Configurator
{
    public class FailoverWizardForm : Form
    {
        private readonly FailoverSetup _setup;
        private readonly Label _lblPage = new Label { Location = new Point(12, 50), Size = new Size(476, 150) };
        private readonly TextBox _txtSecondaryServer = new TextBox { Location = new Point(12, 210), Width = 300, Visible = false };
        private readonly Button _btnBack = new Button { Text = "< Back", Location = new Point(232, 290), Enabled = false };
        private readonly Button _btnNext = new Button { Text = "Next >", Location = new Point(313, 290) };
        private readonly Button _btnCancel = new Button { Text = "Cancel", Location = new Point(413, 290), DialogResult = DialogResult.Cancel };

        public FailoverWizardForm(IServerAccess serverAccess, DPAPIProtectionProvider protectionProvider)
        {
            _setup = new FailoverSetup(serverAccess);
            Text = "Configure management server failover";
            ClientSize = new Size(500, 325);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            CancelButton = _btnCancel;
            var lblTitle = new Label { Text = Text, Location = new Point(12, 12), AutoSize = true, Font = new Font(Font.FontFamily, 12, FontStyle.Bold) };
            Controls.AddRange(new Control[] { lblTitle, _lblPage, _txtSecondaryServer, _btnBack, _btnNext, _btnCancel });
            _btnBack.Click += (s, e) => ShowReachedPage();
            _btnNext.Click += (s, e) => Next();
            _txtSecondaryServer.TextChanged += (s, e) => _btnNext.Enabled = _txtSecondaryServer.Text.Trim().Length > 0;
            Load += (s, e) => ShowReachedPage();
        }

        private void ShowReachedPage()
        {
            _lblPage.Text = "This wizard configures a failover server for the management server." + Environment.NewLine + Environment.NewLine
                + Reach(_setup.ReachManagementServer) + Environment.NewLine + Reach(_setup.ReachDatabase);
            _txtSecondaryServer.Visible = false;
            _btnBack.Enabled = false;
            _btnNext.Text = "Next >";
            _btnNext.Enabled = _setup.Reached;
        }

        private static string Reach(Func<string> reach)
        {
            try
            {
                return reach();
            }
            catch (Exception e)
            {
                return "Not reached: " + e.Message;
            }
        }

        private void Next()
        {
            if (!_txtSecondaryServer.Visible)
            {
                _lblPage.Text = "Enter the name of the server that takes over when this management server fails:";
                _txtSecondaryServer.Visible = true;
                _btnBack.Enabled = true;
                _btnNext.Text = "Finish";
                _btnNext.Enabled = _txtSecondaryServer.Text.Trim().Length > 0;
                return;
            }
            MessageBox.Show(this, _setup.Configure(_txtSecondaryServer.Text.Trim()), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
        }
    }
}

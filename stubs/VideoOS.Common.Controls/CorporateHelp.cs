// Stand-in for the outside common controls library: the help system, served by the management
// server named in the local server configuration.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    public sealed class CorporateHelp
    {
        public static CorporateHelp Instance { get; } = new CorporateHelp();

        private string _serverName;
        private int _port;

        public void Initialize(string serverName, int port)
        {
            _serverName = serverName;
            _port = port;
        }

        /// <summary>Opens the topic's help page on the management server in the browser; without one, shows its address.</summary>
        public void ShowHelp(IWin32Window owner, string topic)
        {
            if (_serverName == null)
                throw new InvalidOperationException("CorporateHelp is not initialized.");
            string url = string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/help/{2}", _serverName, _port, topic);
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
            }
            catch (Win32Exception)
            {
                MessageBox.Show(owner, url, "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

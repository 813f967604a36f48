// Stand-in for the separate server configurator program that CHANGEENCRYPTIONCONFIGURATION starts
// ("Server Configurator/ServerConfigurator.exe" beside the program's folder): it shows one small window,
// titled as the configurator, that names the arguments it was started with, and appends that start to
// "ServerConfigurator.log" in the state folder named by STUBS_STATE. The configurator's own screens are
// not rebuilt.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace StandIns
{
    public static class ServerConfigurator
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string arguments = args.Length == 0 ? "none" : string.Join(" ", args);
            File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("STUBS_STATE") ?? "", "ServerConfigurator.log"),
                $"{DateTime.Now:s} started, arguments: {arguments}{Environment.NewLine}");
            using (var window = new Form { Text = "Server Configurator", ClientSize = new Size(360, 80), StartPosition = FormStartPosition.CenterScreen })
            {
                window.Controls.Add(new Label { Text = "Started with arguments: " + arguments, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                Application.Run(window);
            }
        }
    }
}

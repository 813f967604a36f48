// Stand-in for the outside OEM resource library: the names, icon and logo the program shows and
// the places its files live. Names are neutral; the icon and the logo are plain generated
// placeholders; the files live in the stand-ins' state folder.
using System.Drawing;
using System.IO;
using Stubs;

namespace VideoOS.Common.Integration
{
    public interface IServerResources
    {
        string ServiceName { get; }
        string ApplicationName { get; }
        Icon ChangeLicenseIcon { get; }
        string CommonApplicationDataFolder { get; }
        string ConfigFilePath { get; }
    }

    public sealed class OemResources
    {
        public static OemResources Instance { get; } = new OemResources();

        public IServerResources Server { get; } = new ServerResources();
        public ManagerResources Manager { get; } = new ManagerResources();
        public AppResources App { get; } = new AppResources();
        public SmartClientResources SmartClient { get; } = new SmartClientResources();

        private class ServerResources : IServerResources
        {
            private Icon _changeLicenseIcon;

            public string ServiceName => "ManagementServer";
            public string ApplicationName => "Management Server";
            public Icon ChangeLicenseIcon => _changeLicenseIcon ?? (_changeLicenseIcon = Icon.FromHandle(Placeholder(32, 32, "L").GetHicon()));
            /// <summary>Folder "CommonApplicationData" in the state folder.</summary>
            public string CommonApplicationDataFolder => StubsState.PathOf("CommonApplicationData");
            /// <summary>File "ServerConfig.xml" in the state folder.</summary>
            public string ConfigFilePath => StubsState.PathOf("ServerConfig.xml");
        }

        public class ManagerResources
        {
            private Image _wizardMainLogo;

            public string ApplicationNameShort => "Management Client";
            public string ApplicationNameSimple => "Management Client";
            public Image WizardMainLogo => _wizardMainLogo ?? (_wizardMainLogo = Placeholder(240, 48, "Video Management"));
        }

        public class AppResources
        {
            public string ProductNameWithoutCompany => "Video Management Software";
            public string VendorCode => "VENDOR";
        }

        public class SmartClientResources
        {
            public string Company => "Vendor";
        }

        /// <summary>A plain picture: a filled rectangle with a short text.</summary>
        private static Bitmap Placeholder(int width, int height, string text)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, height / 3f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                graphics.Clear(Color.SteelBlue);
                var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                graphics.DrawString(text, font, Brushes.White, new RectangleF(0, 0, width, height), format);
            }
            return bitmap;
        }
    }
}

// Stand-in for the outside common controls library: the logo band at the top of a dialog; the
// logo keeps its proportions at the band's height, the rest of the band is white.
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Controls
{
    public class LogoHorizontalResizable : UserControl
    {
        public LogoHorizontalResizable()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image logo = OemResources.Instance.Manager.WizardMainLogo;
            int width = logo.Width * Height / logo.Height;
            e.Graphics.DrawImage(logo, 0, 0, width, Height);
        }
    }
}

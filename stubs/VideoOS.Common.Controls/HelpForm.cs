// Stand-in for the outside common controls library: a form with a help topic.
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    public class HelpForm : Form
    {
        protected string helpTopic;

        protected void ShowHelp()
        {
            CorporateHelp.Instance.ShowHelp(this, helpTopic);
        }
    }
}

// Stand-in for the outside common controls library: the message boxes; an exception's message
// is shown under the text.
using System;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    public static class Utils
    {
        public static void ShowMessageAsError(string caption, string text, Exception exception, IWin32Window owner = null)
        {
            Show(owner, caption, text, exception, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowMessageAsWarning(string caption, string text, Exception exception, IWin32Window owner = null)
        {
            Show(owner, caption, text, exception, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowMessageAsInformation(string caption, string text, IWin32Window owner = null)
        {
            Show(owner, caption, text, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowMessageYesNoButtons(string caption, string text, IWin32Window owner)
        {
            return Show(owner, caption, text, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        private static DialogResult Show(IWin32Window owner, string caption, string text, Exception exception, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (exception != null && exception.Message != text)
                text += Environment.NewLine + Environment.NewLine + exception.Message;
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}

// Stand-in for the outside common controls library: a dialog that shows the progress of a long
// task run by its subclass (caption, current step, step and total progress, results), with an
// Abort button that turns into Close when the task completes. The On* methods may be called from
// any thread.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Common.Controls
{
    public class ProgressDialog : Form
    {
        public class AbortingEventArgs : EventArgs
        {
            public AbortingEventArgs(bool userInitiated)
            {
                UserInitiated = userInitiated;
            }

            public bool UserInitiated { get; }
        }

        public event EventHandler<AbortingEventArgs> Abort;

        private readonly Label _captionLabel = new Label { Dock = DockStyle.Top, Height = 28, Font = new Font(SystemFonts.DefaultFont.FontFamily, 11f, FontStyle.Bold) };
        private readonly Label _messageLabel = new Label { Dock = DockStyle.Top, Height = 22 };
        private readonly ProgressBar _subtaskProgress = new ProgressBar { Dock = DockStyle.Top, Height = 18 };
        private readonly ProgressBar _totalProgress = new ProgressBar { Dock = DockStyle.Top, Height = 18 };
        private readonly TextBox _results = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button _button = new Button { Text = "Abort", Anchor = AnchorStyles.Top | AnchorStyles.Right, Width = 80 };
        private bool _completed;
        private bool _failed;

        public ProgressDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Padding = new Padding(10);
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            _button.Location = new Point(buttonPanel.Width - _button.Width, 8);
            _button.Click += Button_Click;
            buttonPanel.Controls.Add(_button);
            Controls.Add(_results);
            Controls.Add(new Panel { Dock = DockStyle.Top, Height = 8 });
            Controls.Add(_totalProgress);
            Controls.Add(new Panel { Dock = DockStyle.Top, Height = 4 });
            Controls.Add(_subtaskProgress);
            Controls.Add(_messageLabel);
            Controls.Add(_captionLabel);
            Controls.Add(buttonPanel);
        }

        public string Caption
        {
            get => _captionLabel.Text;
            set => Text = _captionLabel.Text = value;
        }

        /// <summary>True once the user asked to abort.</summary>
        public bool StartAbort { get; private set; }

        /// <summary>True once the abort is under way.</summary>
        public bool Aborting { get; private set; }

        protected void OnProgress(object sender, ProgressEventArgs e)
        {
            OnUIThread(() =>
            {
                _messageLabel.Text = e.Message;
                _subtaskProgress.Visible = e.ShowSubtaskProgress;
                _subtaskProgress.Value = Percent(e.SubtaskProgress);
                _totalProgress.Value = Percent(e.TotalProgress);
            });
        }

        protected void OnSubtaskCompleted(object sender, SubtaskCompletedEventArgs e)
        {
            OnUIThread(() =>
            {
                _subtaskProgress.Value = 100;
                _totalProgress.Value = Percent(e.TotalProgress);
            });
        }

        protected void OnFailed(object sender, FailedEventArgs e)
        {
            OnUIThread(() =>
            {
                _failed = true;
                AddResult(e.Exception == null ? e.Message : e.Message + Environment.NewLine + e.Exception.Message);
            });
        }

        protected void OnCompleted(object sender, CompletedEventArgs e)
        {
            OnUIThread(() =>
            {
                _completed = true;
                _messageLabel.Text = e.SubtaskMessage;
                if (!_failed)
                    _totalProgress.Value = 100;
                AddResult(e.TotalMessage);
                _button.Text = "Close";
                _button.Enabled = true;
            });
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (_completed)
            {
                DialogResult = _failed ? DialogResult.Abort : DialogResult.OK;
                return;
            }
            _button.Enabled = false;
            StartAbort = true;
            Aborting = true;
            Abort?.Invoke(this, new AbortingEventArgs(true));
            DialogResult = DialogResult.Cancel;
        }

        private void AddResult(string text)
        {
            _results.AppendText((_results.TextLength > 0 ? Environment.NewLine : string.Empty) + text);
        }

        private void OnUIThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private static int Percent(int value) => Math.Max(0, Math.Min(100, value));
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int subtaskProgress, int totalProgress, string message, bool showSubtaskProgress)
        {
            SubtaskProgress = subtaskProgress;
            TotalProgress = totalProgress;
            Message = message;
            ShowSubtaskProgress = showSubtaskProgress;
        }

        public int SubtaskProgress { get; }
        public int TotalProgress { get; }
        public string Message { get; }
        public bool ShowSubtaskProgress { get; }
    }

    public class SubtaskCompletedEventArgs : EventArgs
    {
        public SubtaskCompletedEventArgs(int totalProgress)
        {
            TotalProgress = totalProgress;
        }

        public int TotalProgress { get; }
    }

    public class FailedEventArgs : EventArgs
    {
        public FailedEventArgs(Exception exception, string message)
        {
            Exception = exception;
            Message = message;
        }

        public Exception Exception { get; }
        public string Message { get; }
    }

    public class CompletedEventArgs : EventArgs
    {
        public CompletedEventArgs(string subtaskMessage, string totalMessage)
        {
            SubtaskMessage = subtaskMessage;
            TotalMessage = totalMessage;
        }

        public string SubtaskMessage { get; }
        public string TotalMessage { get; }
    }
}

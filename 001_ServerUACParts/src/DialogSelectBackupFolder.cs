using System;
using System.IO;
using System.Windows.Forms;

namespace Server.UACParts
{
    /// <summary>
    /// Lets the user choose the folder on this computer that holds the backups. OK refuses a
    /// folder that is not local.
    /// </summary>
    public partial class DialogSelectBackupFolder : Form
    {
        public DialogSelectBackupFolder()
        {
            InitializeComponent();
        }

        public string BackupFolderPath
        {
            get => txtBackupFolderPath.Text;
            set => txtBackupFolderPath.Text = value;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = Properties.Resources.FolderDialogDescription;
                dlg.SelectedPath = BackupFolderPath;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    BackupFolderPath = dlg.SelectedPath;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A relative path or a network path (\\server\share) is not a folder of this computer.
            string path = BackupFolderPath;
            if (!Path.IsPathRooted(path) || path.StartsWith(@"\\", StringComparison.Ordinal) || path.StartsWith("//", StringComparison.Ordinal))
            {
                MessageBox.Show(this, Properties.Resources.DialogSelectBackupFolderErrorNotLocal, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}

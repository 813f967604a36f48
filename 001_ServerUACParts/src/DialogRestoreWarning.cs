using System;
using System.IO;
using System.Windows.Forms;

namespace Server.UACParts
{
    /// <summary>
    /// Warns that a restore replaces the configuration and lets the user choose the backup file.
    /// OK is enabled once a file is chosen.
    /// </summary>
    public partial class DialogRestoreWarning : Form
    {
        public DialogRestoreWarning()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The folder of the chosen backup file.
        /// </summary>
        public string SourceFolder => Path.GetDirectoryName(txtBackupFile.Text);

        /// <summary>
        /// The name of the chosen backup file, without its folder.
        /// </summary>
        public string BackupFileName => Path.GetFileName(txtBackupFile.Text);

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Backup files (*.vrbu)|*.vrbu|All files (*.*)|*.*";
                dlg.CheckFileExists = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtBackupFile.Text = dlg.FileName;
                    btnOk.Enabled = true;
                }
            }
        }
    }
}

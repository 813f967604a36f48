namespace Server.UACParts
{
    partial class DialogRestoreWarning
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.lblWarning = new System.Windows.Forms.Label();
            this.lblBackupFile = new System.Windows.Forms.Label();
            this.txtBackupFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // logoHorizontalResizable1
            // 
            this.logoHorizontalResizable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.logoHorizontalResizable1.Location = new System.Drawing.Point(0, 0);
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            this.logoHorizontalResizable1.Size = new System.Drawing.Size(500, 59);
            this.logoHorizontalResizable1.TabIndex = 6;
            // 
            // lblWarning
            // 
            this.lblWarning.Location = new System.Drawing.Point(12, 70);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(476, 60);
            this.lblWarning.TabIndex = 0;
            this.lblWarning.Text = "Restoring a backup replaces the whole configuration of this system with the configuration in the backup. The services are stopped while the restore runs.";
            // 
            // lblBackupFile
            // 
            this.lblBackupFile.AutoSize = true;
            this.lblBackupFile.Location = new System.Drawing.Point(12, 142);
            this.lblBackupFile.Name = "lblBackupFile";
            this.lblBackupFile.TabIndex = 1;
            this.lblBackupFile.Text = "Backup file:";
            // 
            // txtBackupFile
            // 
            this.txtBackupFile.Location = new System.Drawing.Point(90, 139);
            this.txtBackupFile.Name = "txtBackupFile";
            this.txtBackupFile.ReadOnly = true;
            this.txtBackupFile.Size = new System.Drawing.Size(317, 20);
            this.txtBackupFile.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(413, 137);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 25);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(332, 180);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(413, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // DialogRestoreWarning
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 217);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtBackupFile);
            this.Controls.Add(this.lblBackupFile);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogRestoreWarning";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Restore configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable1;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.Label lblBackupFile;
        private System.Windows.Forms.TextBox txtBackupFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

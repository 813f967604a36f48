namespace Server.UACParts
{
    partial class DialogSelectBackupFolder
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
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtBackupFolderPath = new System.Windows.Forms.TextBox();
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
            this.logoHorizontalResizable1.TabIndex = 5;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 70);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(476, 40);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Select the folder on this computer that holds the backups. It is shared so that SQL Server can write the backups into it.";
            // 
            // txtBackupFolderPath
            // 
            this.txtBackupFolderPath.Location = new System.Drawing.Point(12, 115);
            this.txtBackupFolderPath.Name = "txtBackupFolderPath";
            this.txtBackupFolderPath.Size = new System.Drawing.Size(395, 20);
            this.txtBackupFolderPath.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(413, 113);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 25);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(332, 156);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(413, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // DialogSelectBackupFolder
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 193);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtBackupFolderPath);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSelectBackupFolder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup folder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable1;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtBackupFolderPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

namespace Server.UACParts
{
    partial class RegisteredServicesOptionDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisteredServicesOptionDialog));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.lstServers = new System.Windows.Forms.ListView();
            this.TypeColumn = new System.Windows.Forms.ColumnHeader();
            this.NameColumn = new System.Windows.Forms.ColumnHeader();
            this.UrlColumn = new System.Windows.Forms.ColumnHeader();
            this.TrustedColumn = new System.Windows.Forms.ColumnHeader();
            this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblRegisteredServiceSetup = new System.Windows.Forms.Label();
            this.optCurrentSystem = new System.Windows.Forms.RadioButton();
            this.optBackupSystem = new System.Windows.Forms.RadioButton();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // logoHorizontalResizable1
            // 
            resources.ApplyResources(this.logoHorizontalResizable1, "logoHorizontalResizable1");
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            // 
            // lstServers
            // 
            resources.ApplyResources(this.lstServers, "lstServers");
            this.lstServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.TypeColumn,
            this.NameColumn,
            this.UrlColumn,
            this.TrustedColumn,
            this.DescriptionColumn});
            this.lstServers.FullRowSelect = true;
            this.lstServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstServers.HideSelection = false;
            this.lstServers.MultiSelect = false;
            this.lstServers.Name = "lstServers";
            this.lstServers.UseCompatibleStateImageBehavior = false;
            this.lstServers.View = System.Windows.Forms.View.Details;
            // 
            // TypeColumn
            // 
            resources.ApplyResources(this.TypeColumn, "TypeColumn");
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            // 
            // UrlColumn
            // 
            resources.ApplyResources(this.UrlColumn, "UrlColumn");
            // 
            // TrustedColumn
            // 
            resources.ApplyResources(this.TrustedColumn, "TrustedColumn");
            // 
            // DescriptionColumn
            // 
            resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
            // 
            // lblHeadline
            // 
            resources.ApplyResources(this.lblHeadline, "lblHeadline");
            this.lblHeadline.Name = "lblHeadline";
            // 
            // lblRegisteredServiceSetup
            // 
            resources.ApplyResources(this.lblRegisteredServiceSetup, "lblRegisteredServiceSetup");
            this.lblRegisteredServiceSetup.Name = "lblRegisteredServiceSetup";
            // 
            // optCurrentSystem
            // 
            resources.ApplyResources(this.optCurrentSystem, "optCurrentSystem");
            this.optCurrentSystem.Name = "optCurrentSystem";
            this.optCurrentSystem.TabStop = true;
            this.optCurrentSystem.UseVisualStyleBackColor = true;
            this.optCurrentSystem.CheckedChanged += new System.EventHandler(this.optCurrentSystem_CheckedChanged);
            // 
            // optBackupSystem
            // 
            resources.ApplyResources(this.optBackupSystem, "optBackupSystem");
            this.optBackupSystem.Name = "optBackupSystem";
            this.optBackupSystem.TabStop = true;
            this.optBackupSystem.UseVisualStyleBackColor = true;
            this.optBackupSystem.CheckedChanged += new System.EventHandler(this.optBackupSystem_CheckedChanged);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // RegisteredServicesOptionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.optBackupSystem);
            this.Controls.Add(this.optCurrentSystem);
            this.Controls.Add(this.lblRegisteredServiceSetup);
            this.Controls.Add(this.lblHeadline);
            this.Controls.Add(this.lstServers);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisteredServicesOptionDialog";
            this.ResumeLayout(false);

        }

        #endregion

        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable1;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.ListView lstServers;
        private System.Windows.Forms.ColumnHeader TypeColumn;
        private System.Windows.Forms.ColumnHeader NameColumn;
        private System.Windows.Forms.ColumnHeader UrlColumn;
        private System.Windows.Forms.ColumnHeader TrustedColumn;
        private System.Windows.Forms.ColumnHeader DescriptionColumn;
        private System.Windows.Forms.Label lblHeadline;
        private System.Windows.Forms.Label lblRegisteredServiceSetup;
        private System.Windows.Forms.RadioButton optCurrentSystem;
        private System.Windows.Forms.RadioButton optBackupSystem;
        private System.Windows.Forms.Button btnHelp;
    }
}

namespace Server.UACParts
{
    partial class SystemConfigurationPasswordForm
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
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.logoHorizontalResizable1 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Location = new System.Drawing.Point(0, 58);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(800, 392);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // logoHorizontalResizable1
            // 
            this.logoHorizontalResizable1.Dock = System.Windows.Forms.DockStyle.Top;
            this.logoHorizontalResizable1.Location = new System.Drawing.Point(0, 0);
            this.logoHorizontalResizable1.Name = "logoHorizontalResizable1";
            this.logoHorizontalResizable1.Size = new System.Drawing.Size(800, 59);
            this.logoHorizontalResizable1.TabIndex = 9;
            // 
            // SystemConfigurationPasswordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.logoHorizontalResizable1);
            this.Controls.Add(this.elementHost1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SystemConfigurationPasswordForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable1;
    }
}

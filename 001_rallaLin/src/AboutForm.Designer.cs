namespace rallaLin
{
    partial class AboutForm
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

        private void InitializeComponent()
        {
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblDeviceId = new System.Windows.Forms.Label();
            this.lblLicenseState = new System.Windows.Forms.Label();
            this.bInstallLicense = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(12, 12);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.TabIndex = 0;
            // 
            // lblDeviceId
            // 
            this.lblDeviceId.AutoSize = true;
            this.lblDeviceId.Location = new System.Drawing.Point(12, 36);
            this.lblDeviceId.Name = "lblDeviceId";
            this.lblDeviceId.TabIndex = 1;
            // 
            // lblLicenseState
            // 
            this.lblLicenseState.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLicenseState.Location = new System.Drawing.Point(12, 60);
            this.lblLicenseState.Name = "lblLicenseState";
            this.lblLicenseState.Size = new System.Drawing.Size(460, 110);
            this.lblLicenseState.TabIndex = 2;
            // 
            // bInstallLicense
            // 
            this.bInstallLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bInstallLicense.Location = new System.Drawing.Point(12, 180);
            this.bInstallLicense.Name = "bInstallLicense";
            this.bInstallLicense.Size = new System.Drawing.Size(180, 30);
            this.bInstallLicense.TabIndex = 3;
            this.bInstallLicense.Text = "Установить лицензию";
            this.bInstallLicense.UseVisualStyleBackColor = true;
            this.bInstallLicense.Click += new System.EventHandler(this.bInstallLicense_Click);
            // 
            // bClose
            // 
            this.bClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(372, 180);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(100, 30);
            this.bClose.TabIndex = 4;
            this.bClose.Text = "Закрыть";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(484, 222);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDeviceId);
            this.Controls.Add(this.lblLicenseState);
            this.Controls.Add(this.bInstallLicense);
            this.Controls.Add(this.bClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "О программе";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblDeviceId;
        private System.Windows.Forms.Label lblLicenseState;
        private System.Windows.Forms.Button bInstallLicense;
        private System.Windows.Forms.Button bClose;
    }
}

/*
 * A borderless, screen-centred About window shows the client version, the dates of the application
 * and expression libraries, and the current environment with its host and port. The constructor
 * first builds the controls, then may swap the background image when a component is licensed,
 * fills the labels from the engine singleton, and hooks both link labels to one click handler. The
 * OK button closes the dialog through its DialogResult.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI
{
    /// <summary>
    /// Summary description for AboutDialog.
    /// </summary>
    public class AboutDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label versionsLbl;
        private Syncfusion.Windows.Forms.ButtonAdv okButton;
        private System.Windows.Forms.Label addressLbl;
        private System.Windows.Forms.Label emailLbl;
        private System.Windows.Forms.Label telephoneLbl;
        private System.Windows.Forms.Label lastUpdatedLbl;
        private System.Windows.Forms.Label dllUpdatedLbl;
        private System.Windows.Forms.LinkLabel emailLinkLbl;
        private System.Windows.Forms.LinkLabel webLinkLbl;
        private System.Windows.Forms.Label webLbl;
        private System.Windows.Forms.Label NonReleaseMessageLabel;		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public AboutDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The designer's resource image stays unless this component is licensed.
            if (CVEngine.Instance.LicenseManager.IsLicensed(PrivaLiaComponent.Xpress))
            {
                BackgroundImage = PrivaLiaLogoHelper.GetXpressSplashScreenImage();
            }

            emailLinkLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkLabelClicked);
            webLinkLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkLabelClicked);

            Version v = ReflectionUtil.GetCallerAssemblyVersion();
            versionsLbl.Text = Resource.String("AboutDialog.DesktopVersion", v.ToString(3));
            string applicationDllString = Resource.String("AboutDialog.Application", CVEngine.Instance.ApplicationLibraryDate.ToString("g"));
            string expressionDllString = Resource.String("AboutDialog.Expression", CVEngine.Instance.ExpressionLibraryDate.ToString("g"));
            // Gives "host:port", e.g. "server:8080", which is then wrapped as "Name
            // (server:8080)".
            string host = String.Format("{0}:{1}", CVEngine.Instance.ConnectionManager.HostName, CVEngine.Instance.ConnectionManager.Port);
            string environmentString = String.Format("{0} ({1})", CVEngine.Instance.EnvironmentDisplayName, host);
			// Lines run in the order application, expression, environment.
			dllUpdatedLbl.Text = String.Format("{0}\n\r{1}\n\r{2}", applicationDllString, expressionDllString, environmentString);
            // A revision of 0 leaves the red label empty; any other revision shows the non-release
            // message.
            NonReleaseMessageLabel.Text = (v.Revision == 0) ? String.Empty : Resource.String("AboutDialog.NonReleaseVersion");
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.versionsLbl = new System.Windows.Forms.Label();
            this.okButton = new Syncfusion.Windows.Forms.ButtonAdv();
            this.addressLbl = new System.Windows.Forms.Label();
            this.emailLbl = new System.Windows.Forms.Label();
            this.telephoneLbl = new System.Windows.Forms.Label();
            this.lastUpdatedLbl = new System.Windows.Forms.Label();
            this.dllUpdatedLbl = new System.Windows.Forms.Label();
            this.emailLinkLbl = new System.Windows.Forms.LinkLabel();
            this.webLinkLbl = new System.Windows.Forms.LinkLabel();
            this.webLbl = new System.Windows.Forms.Label();
            this.NonReleaseMessageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // versionsLbl
            // 
            this.versionsLbl.BackColor = System.Drawing.Color.Transparent;
            this.versionsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.versionsLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.versionsLbl.Location = new System.Drawing.Point(391, 107);
            this.versionsLbl.Name = "versionsLbl";
            this.versionsLbl.Size = new System.Drawing.Size(108, 18);
            this.versionsLbl.TabIndex = 0;
            this.versionsLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // okButton
            // 
            this.okButton.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.okButton.Location = new System.Drawing.Point(28, 297);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Ok";
            this.okButton.UseVisualStyle = false;
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // addressLbl
            // 
            this.addressLbl.BackColor = System.Drawing.Color.Transparent;
            this.addressLbl.Location = new System.Drawing.Point(252, 204);
            this.addressLbl.Name = "addressLbl";
            this.addressLbl.Size = new System.Drawing.Size(247, 67);
            this.addressLbl.TabIndex = 4;
            this.addressLbl.Text = "Copyright © 1985-2010\r\nSample Vendor Inc.\r\n100 Main Street, Suite" +
    " 1\r\nSpringfield, ST  Country  00000";
            this.addressLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // emailLbl
            // 
            this.emailLbl.AutoSize = true;
            this.emailLbl.BackColor = System.Drawing.Color.Transparent;
            this.emailLbl.Location = new System.Drawing.Point(291, 297);
            this.emailLbl.Name = "emailLbl";
            this.emailLbl.Size = new System.Drawing.Size(35, 13);
            this.emailLbl.TabIndex = 5;
            this.emailLbl.Text = "Email:";
            this.emailLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // telephoneLbl
            // 
            this.telephoneLbl.BackColor = System.Drawing.Color.Transparent;
            this.telephoneLbl.Location = new System.Drawing.Point(246, 268);
            this.telephoneLbl.Name = "telephoneLbl";
            this.telephoneLbl.Size = new System.Drawing.Size(253, 29);
            this.telephoneLbl.TabIndex = 6;
            this.telephoneLbl.Text = "Tel: (555) 010-0100 or (555) 010-0101\n\rFax: (555) 010-0102";
            this.telephoneLbl.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // lastUpdatedLbl
            // 
            this.lastUpdatedLbl.BackColor = System.Drawing.Color.Transparent;
            this.lastUpdatedLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lastUpdatedLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lastUpdatedLbl.Location = new System.Drawing.Point(291, 141);
            this.lastUpdatedLbl.Name = "lastUpdatedLbl";
            this.lastUpdatedLbl.Size = new System.Drawing.Size(208, 20);
            this.lastUpdatedLbl.TabIndex = 7;
            this.lastUpdatedLbl.Text = "Environment Information";
            this.lastUpdatedLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dllUpdatedLbl
            // 
            this.dllUpdatedLbl.BackColor = System.Drawing.Color.Transparent;
            this.dllUpdatedLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.dllUpdatedLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dllUpdatedLbl.Location = new System.Drawing.Point(291, 154);
            this.dllUpdatedLbl.Name = "dllUpdatedLbl";
            this.dllUpdatedLbl.Size = new System.Drawing.Size(208, 58);
            this.dllUpdatedLbl.TabIndex = 8;
            this.dllUpdatedLbl.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // emailLinkLbl
            // 
            this.emailLinkLbl.AutoSize = true;
            this.emailLinkLbl.BackColor = System.Drawing.Color.Transparent;
            this.emailLinkLbl.Location = new System.Drawing.Point(325, 297);
            this.emailLinkLbl.Name = "emailLinkLbl";
            this.emailLinkLbl.Size = new System.Drawing.Size(168, 13);
            this.emailLinkLbl.TabIndex = 9;
            this.emailLinkLbl.TabStop = true;
            this.emailLinkLbl.Text = "support@vendor.example";
            this.emailLinkLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // webLinkLbl
            // 
            this.webLinkLbl.AutoSize = true;
            this.webLinkLbl.BackColor = System.Drawing.Color.Transparent;
            this.webLinkLbl.Location = new System.Drawing.Point(347, 313);
            this.webLinkLbl.Name = "webLinkLbl";
            this.webLinkLbl.Size = new System.Drawing.Size(144, 13);
            this.webLinkLbl.TabIndex = 11;
            this.webLinkLbl.TabStop = true;
            this.webLinkLbl.Text = "www.vendor.example";
            this.webLinkLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // webLbl
            // 
            this.webLbl.AutoSize = true;
            this.webLbl.BackColor = System.Drawing.Color.Transparent;
            this.webLbl.Location = new System.Drawing.Point(316, 313);
            this.webLbl.Name = "webLbl";
            this.webLbl.Size = new System.Drawing.Size(33, 13);
            this.webLbl.TabIndex = 10;
            this.webLbl.Text = "Web:";
            this.webLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NonReleaseMessageLabel
            // 
            this.NonReleaseMessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.NonReleaseMessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.NonReleaseMessageLabel.ForeColor = System.Drawing.Color.Red;
            this.NonReleaseMessageLabel.Location = new System.Drawing.Point(357, 123);
            this.NonReleaseMessageLabel.Name = "NonReleaseMessageLabel";
            this.NonReleaseMessageLabel.Size = new System.Drawing.Size(142, 18);
            this.NonReleaseMessageLabel.TabIndex = 12;
            this.NonReleaseMessageLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // AboutDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(524, 342);
            this.ControlBox = false;
            this.Controls.Add(this.NonReleaseMessageLabel);
            this.Controls.Add(this.webLinkLbl);
            this.Controls.Add(this.webLbl);
            this.Controls.Add(this.emailLinkLbl);
            this.Controls.Add(this.dllUpdatedLbl);
            this.Controls.Add(this.lastUpdatedLbl);
            this.Controls.Add(this.telephoneLbl);
            this.Controls.Add(this.emailLbl);
            this.Controls.Add(this.addressLbl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.versionsLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AboutDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        void OnLinkLabelClicked(object sender, LinkLabelLinkClickedEventArgs args)
        {
            if (sender.Equals(emailLinkLbl))
            {
                Process.Start(String.Format("mailto:{0}", emailLinkLbl.Text));
            }
            else if (sender.Equals(webLinkLbl))
            {
                Process.Start(String.Format("http://{0}", webLinkLbl.Text));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on explicit disposal, not from the finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}

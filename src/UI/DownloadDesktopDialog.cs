/*
 * A modal update dialog that downloads an installer from a URL to a local path and then lets the
 * user start the install. The constructor only stores both locations. Proceed switches the dialog
 * into progress mode and starts an asynchronous WebClient download. WebClient raises its progress
 * and completion callbacks through the UI synchronization context, so they update labels and the
 * bar directly. The outcome reaches the caller only through DialogResult: OK after Install, or
 * Cancel after a failed or cancelled download. Both values close a modally shown form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrivaLia.WinFormCore.ProxyClient;
using PrivaLia.WinFormCore.Web;

namespace PrivaLia.AppClient.UI
{
	public class DownloadDesktopDialog : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Syncfusion.Windows.Forms.Tools.ProgressBarAdv fileCopyProgressBar;
        private System.Windows.Forms.Button proceedBtn;
        private System.Windows.Forms.Label newVersionAvailLbl;
        private System.Windows.Forms.Label copyingFileLbl;
        /// <summary>
        /// Sits at the same location and size as proceedBtn and stays hidden until the download
        /// succeeds, so only one of the two buttons ever shows.
        /// </summary>
        private System.Windows.Forms.Button installBtn;
        private System.Windows.Forms.Label continueInstallLbl;
        private string msiURLFileLocn = string.Empty;
        private string msiDownloadFileLocn = string.Empty;

        public DownloadDesktopDialog(string msiURLFileLocn, string msiDownloadFileLocn)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.proceedBtn.Focus();
            this.msiURLFileLocn = msiURLFileLocn;
            this.msiDownloadFileLocn = msiDownloadFileLocn;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.fileCopyProgressBar = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
            this.proceedBtn = new System.Windows.Forms.Button();
            this.newVersionAvailLbl = new System.Windows.Forms.Label();
            this.copyingFileLbl = new System.Windows.Forms.Label();
            this.installBtn = new System.Windows.Forms.Button();
            this.continueInstallLbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.fileCopyProgressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // fileCopyProgressBar
            // 
            this.fileCopyProgressBar.BackColor = System.Drawing.SystemColors.Control;
            this.fileCopyProgressBar.BackGradientEndColor = System.Drawing.Color.White;
            this.fileCopyProgressBar.BackGradientStartColor = System.Drawing.Color.LightGray;
            this.fileCopyProgressBar.BackMultipleColors = new System.Drawing.Color[0];
            this.fileCopyProgressBar.BackSegments = false;
            this.fileCopyProgressBar.BackTubeEndColor = System.Drawing.Color.White;
            this.fileCopyProgressBar.BackTubeStartColor = System.Drawing.Color.LightGray;
            this.fileCopyProgressBar.BorderColor = System.Drawing.Color.Black;
            this.fileCopyProgressBar.CustomWaitingRender = false;
            this.fileCopyProgressBar.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileCopyProgressBar.FontColor = System.Drawing.SystemColors.Info;
            this.fileCopyProgressBar.ForeColor = System.Drawing.SystemColors.Highlight;
            this.fileCopyProgressBar.ForegroundImage = null;
            this.fileCopyProgressBar.GradientEndColor = System.Drawing.Color.Lime;
            this.fileCopyProgressBar.GradientStartColor = System.Drawing.Color.Red;
            this.fileCopyProgressBar.Location = new System.Drawing.Point(20, 48);
            this.fileCopyProgressBar.MultipleColors = new System.Drawing.Color[0];
            this.fileCopyProgressBar.Name = "fileCopyProgressBar";
            this.fileCopyProgressBar.SegmentWidth = 12;
            this.fileCopyProgressBar.Size = new System.Drawing.Size(396, 23);
            this.fileCopyProgressBar.TabIndex = 2;
            this.fileCopyProgressBar.TabStop = false;
            this.fileCopyProgressBar.Text = "progressBarAdv1";
            this.fileCopyProgressBar.ThemesEnabled = false;
            this.fileCopyProgressBar.TubeEndColor = System.Drawing.Color.Black;
            this.fileCopyProgressBar.TubeStartColor = System.Drawing.Color.Red;
            this.fileCopyProgressBar.Value = 0;
            this.fileCopyProgressBar.Visible = false;
            this.fileCopyProgressBar.WaitingGradientWidth = 400;
            // 
            // proceedBtn
            // 
            this.proceedBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.proceedBtn.Location = new System.Drawing.Point(331, 85);
            this.proceedBtn.Name = "proceedBtn";
            this.proceedBtn.Size = new System.Drawing.Size(85, 23);
            this.proceedBtn.TabIndex = 4;
            this.proceedBtn.Text = "Proceed";
            this.proceedBtn.UseVisualStyleBackColor = true;
            this.proceedBtn.Click += new System.EventHandler(this.proceedBtn_Click);
            // 
            // newVersionAvailLbl
            // 
            this.newVersionAvailLbl.Location = new System.Drawing.Point(17, 9);
            this.newVersionAvailLbl.Name = "newVersionAvailLbl";
            this.newVersionAvailLbl.Size = new System.Drawing.Size(399, 36);
            this.newVersionAvailLbl.TabIndex = 0;
            this.newVersionAvailLbl.Text = "A new version of the PrivaLia Desktop is available. The new version will now be " +
                "downloaded and installed on your computer.";
            // 
            // copyingFileLbl
            // 
            this.copyingFileLbl.AutoSize = true;
            this.copyingFileLbl.Location = new System.Drawing.Point(17, 30);
            this.copyingFileLbl.Name = "copyingFileLbl";
            this.copyingFileLbl.Size = new System.Drawing.Size(54, 13);
            this.copyingFileLbl.TabIndex = 1;
            this.copyingFileLbl.Text = "Copying...";
            this.copyingFileLbl.Visible = false;
            // 
            // installBtn
            // 
            this.installBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installBtn.Location = new System.Drawing.Point(331, 85);
            this.installBtn.Name = "installBtn";
            this.installBtn.Size = new System.Drawing.Size(85, 23);
            this.installBtn.TabIndex = 5;
            this.installBtn.Text = "Install";
            this.installBtn.UseVisualStyleBackColor = true;
            this.installBtn.Visible = false;
            this.installBtn.Click += new System.EventHandler(this.installBtn_Click);
            // 
            // continueInstallLbl
            // 
            this.continueInstallLbl.AutoSize = true;
            this.continueInstallLbl.Location = new System.Drawing.Point(146, 90);
            this.continueInstallLbl.Name = "continueInstallLbl";
            this.continueInstallLbl.Size = new System.Drawing.Size(129, 13);
            this.continueInstallLbl.TabIndex = 3;
            this.continueInstallLbl.Text = "Click \'Install\' to continue...";
            this.continueInstallLbl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.continueInstallLbl.Visible = false;
            // 
            // DownloadDesktopDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(435, 119);
            this.ControlBox = false;
            this.Controls.Add(this.continueInstallLbl);
            this.Controls.Add(this.installBtn);
            this.Controls.Add(this.copyingFileLbl);
            this.Controls.Add(this.newVersionAvailLbl);
            this.Controls.Add(this.proceedBtn);
            this.Controls.Add(this.fileCopyProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadDesktopDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PrivaLia Updates Available";
            ((System.ComponentModel.ISupportInitialize)(this.fileCopyProgressBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
		
        void proceedBtn_Click(object sender, EventArgs e)
        {
            this.Text = "Downloading...";
            newVersionAvailLbl.Text = "Please wait while the new PrivaLia Desktop installation file is downloaded.";
            proceedBtn.Visible = false;
            copyingFileLbl.Visible = true;
            fileCopyProgressBar.Visible = true;
            // Forces a repaint of the new labels and the progress bar before the download starts.
            this.Update();

            // Returns at once, because the download continues in the background and the completion
            // callback drives the next step.
            this.DownLoadFileInBackground(this.msiURLFileLocn);
        }

        // Routine to download files asynchronously in the background.
        private void DownLoadFileInBackground(string uriAddress)
        {
            System.Net.WebClient webClient = new System.Net.WebClient();
            Uri url = new Uri(uriAddress);

            webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(this.DownloadProgressCallback);
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadCompletedCallback);

            webClient.DownloadFileAsync(url, this.msiDownloadFileLocn);
        }

        private void DownloadProgressCallback(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            copyingFileLbl.Text = string.Format("Downloaded {0} of {1} bytes.  {2} % complete...", e.BytesReceived,
                                                e.TotalBytesToReceive, e.ProgressPercentage);
            if (e.TotalBytesToReceive > 0)
            {
                // TotalBytesToReceive is -1 when the server sends no length, so the bar then keeps
                // its value while the label still updates. Otherwise the value is scaled in long
                // arithmetic before the cast: with Maximum 100, 2,500 of 10,000 bytes gives 100 *
                // 2500 / 10000 = 25.
                fileCopyProgressBar.Value = (int)(fileCopyProgressBar.Maximum * e.BytesReceived / e.TotalBytesToReceive);
            }
            this.Update();
        }

        private void DownloadCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            ((System.Net.WebClient)sender).Dispose();
            // A failed download offers nothing to install: the dialog says why and closes as Cancel.
            if (e.Error != null || e.Cancelled)
            {
                MessageBox.Show(this, e.Error != null ? e.Error.Message : "The download was cancelled.", "PrivaLia Updates");
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            this.Text = "Ready to Install";
            copyingFileLbl.Text = string.Format("Download completed.");
            // Fills the bar completely, because the last progress event may not have reached
            // Maximum.
            fileCopyProgressBar.Value = fileCopyProgressBar.Maximum;
            continueInstallLbl.Visible = true;
            installBtn.Visible = true;
            installBtn.Focus();
            this.Update();
        }

        private void installBtn_Click(object sender, EventArgs e)
        {
            // Hides the form first so it disappears before the caller acts on the OK result.
            this.Hide();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

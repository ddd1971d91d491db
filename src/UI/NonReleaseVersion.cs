/*
 * Notice shown for non-release builds. It is a top-most, centered window with no control box that
 * shows the product name, the calling assembly's version and a message, all from resource strings.
 * It closes itself when a timer fires after it has been shown. Because the form has no control
 * box, that timer is the only close path the form itself provides.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI
{
    #region Classes

    /// <summary>
    /// This form is to display a form that tells the user that they are running
    /// something other than a release build - it will just flash the window in 
    /// front of the user and then close it.
    /// </summary>
    public class NonReleaseVersion : Form
    {
        #region Constants

        private const string PRODUCT_TEXT  = "NonRelease.Product";
        private const string VERSION_TEXT  = "NonRelease.VersionFormat";
        private const string MESSAGE_TEXT  = "NonRelease.Message";
        /// <summary>
        /// 10000 ms, so the notice stays up for about ten seconds.
        /// </summary>
        private const int    SLEEP_PERIOD  = 10000; // # of milliseconds

        #endregion

        #region Members

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label    productLabel;
        private System.Windows.Forms.Label    versionLabel;
        private System.Windows.Forms.TextBox  messageTextbox;

        #endregion

        #region Constructors

        public NonReleaseVersion()
        {
            InitializeComponent();
            // The version comes from the assembly that called this constructor and is formatted
            // into the version resource string.
            Version callerVersion = ReflectionUtil.GetCallerAssemblyVersion();

            productLabel.Text = Resource.String( PRODUCT_TEXT );
            versionLabel.Text = Resource.String( VERSION_TEXT, callerVersion.ToString() );
            messageTextbox.Text = Resource.String( MESSAGE_TEXT );
        }

        #endregion

        #region Methods

        /// <summary>
        /// The timer starts only once the form is on screen, so the full period counts from when
        /// the user first sees it.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The user cannot close the window during this wait, since the form has no control
            // box. The dialog's own loop paints the labels meanwhile.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = SLEEP_PERIOD };
            // Stopping the timer first makes the tick close the form only once.
            timer.Tick += delegate { timer.Stop(); Close(); };
            timer.Start();
        }

        /// <summary>
        /// Releases the designer container when it exists, then leaves the form's own cleanup to
        /// the base class.
        /// </summary>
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
            this.productLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.messageTextbox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // productLabel
            // 
            this.productLabel.AutoSize = true;
            this.productLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.productLabel.Location = new System.Drawing.Point(12, 9);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size(82, 20);
            this.productLabel.TabIndex = 0;
            this.productLabel.Text = "PrivaLia 9";
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(13, 29);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(42, 13);
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Version";
            // 
            // messageTextbox
            // 
            this.messageTextbox.BackColor = System.Drawing.Color.White;
            this.messageTextbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageTextbox.Location = new System.Drawing.Point(16, 45);
            this.messageTextbox.Multiline = true;
            this.messageTextbox.Name = "messageTextbox";
            this.messageTextbox.ReadOnly = true;
            this.messageTextbox.Size = new System.Drawing.Size(327, 54);
            this.messageTextbox.TabIndex = 3;
            this.messageTextbox.TabStop = false;
            this.messageTextbox.Text = "Message";
            // 
            // NonReleaseVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(355, 111);
            this.ControlBox = false;
            this.Controls.Add(this.messageTextbox);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NonReleaseVersion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    #endregion

}

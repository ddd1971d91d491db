/*
 * Extends the Notification popup with an image row placed in the inherited tableLayout, and shows
 * a resource-based help text at the mouse pointer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrivaLia.AppEngine.Services;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient.UI
{
    public class DockingManagerHelp : PrivaLia.WinFormCore.Notification
    {
        private System.Windows.Forms.PictureBox arrowBox;

        #region Constructor

        public DockingManagerHelp()
        {
            InitializeComponent();

            this.TimerInterval = -1;
            this.ShowAnimation = false;
            // Adds 40 pixels of height so the 36-pixel-high image row fits below the text.
            this.Height += 40;
        }

        #endregion

        #region Methods
		public void ShowHelp() {
			// The text is set before ShowSplash so that the popup displays it.
			NotificationText = Resource.String("DockingManagerHelp.HelpText");
			ShowSplash(Cursor.Position);
		}
        #endregion

        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockingManagerHelp));
			this.arrowBox = new System.Windows.Forms.PictureBox();
			tableLayout.Controls.Add(arrowBox, 0, 2);
			tableLayout.SetColumnSpan(arrowBox, 2);
			this.arrowBox.Image = ((System.Drawing.Image)(resources.GetObject("DockingArrows")));
			this.arrowBox.Location = new System.Drawing.Point(65, 25);
			this.arrowBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.arrowBox.Name = "arrowBox";
			this.arrowBox.Size = new System.Drawing.Size(178, 36);
			this.arrowBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.arrowBox.TabIndex = 2;
			this.arrowBox.TabStop = false;
		}
    }
}

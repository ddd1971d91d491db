// Stand-in for Syncfusion.Windows.Forms.PopupControlContainer, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A panel that is shown as a popup (for example under a drop-down menu item) and closed again
	/// when the user is done with it or clicks elsewhere.
	/// </summary>
	public class PopupControlContainer : System.Windows.Forms.Panel
	{
		private ToolStripDropDown dropDown;
		private ToolStripControlHost host;

		/// <summary>
		/// Creates an empty popup container.
		/// </summary>
		public PopupControlContainer()
		{
			BorderStyle = BorderStyle.FixedSingle;
			Visible = false;
		}

		/// <summary>
		/// Shows the container at a screen location.
		/// </summary>
		internal void ShowPopup(Point screenLocation)
		{
			if (dropDown == null)
			{
				dropDown = new ToolStripDropDown();
				dropDown.Padding = Padding.Empty;
				host = new ToolStripControlHost(this);
				host.Margin = Padding.Empty;
				host.Padding = Padding.Empty;
				host.AutoSize = false;
				dropDown.Items.Add(host);
			}
			Visible = true;
			host.Size = Size;
			dropDown.Show(screenLocation);
		}

		/// <summary>
		/// Closes the popup.
		/// </summary>
		public void HidePopup(PopupCloseType closeType)
		{
			if (dropDown != null && dropDown.Visible)
			{
				dropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
			}
		}

		/// <summary>
		/// Releases the popup window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && dropDown != null)
			{
				dropDown.Items.Clear();
				dropDown.Dispose();
				dropDown = null;
			}
			base.Dispose(disposing);
		}
	}
}

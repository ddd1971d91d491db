// Stand-in for PrivaLia.AppUiWpf.DashboardManager.DashboardManagerWindow, a WPF window that is not rebuilt here: only the members the client calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUiWpf.DashboardManager
{
	/// <summary>
	/// The dashboard manager window. The WPF original edits dashboards through the controllers it is given; this
	/// stand-in keeps them and shows an empty manager window that the user closes.
	/// </summary>
	public class DashboardManagerWindow : Form
	{
		private readonly object dataController;
		private readonly object binderController;
		private readonly object activityController;

		/// <summary>
		/// A manager window working through the client's data, binder and activity controllers (typed object,
		/// because stand-ins cannot see the framework).
		/// </summary>
		public DashboardManagerWindow(object dataController, object binderController, object activityController)
		{
			this.dataController = dataController;
			this.binderController = binderController;
			this.activityController = activityController;

			Button closeButton = new Button();
			closeButton.Text = "Close";
			closeButton.Size = new Size(75, 23);
			closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			closeButton.DialogResult = DialogResult.Cancel;

			Text = "Dashboard Manager";
			ClientSize = new Size(480, 320);
			closeButton.Location = new Point(ClientSize.Width - closeButton.Width - 8, ClientSize.Height - closeButton.Height - 8);
			Controls.Add(closeButton);
			CancelButton = closeButton;
			ShowInTaskbar = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}

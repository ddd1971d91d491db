// Stand-in for Syncfusion.Windows.Forms.Tools.AutoHideAnimationEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Data of an auto-hidden window that has finished sliding in or out.
	/// </summary>
	public class AutoHideAnimationEventArgs : System.EventArgs
	{
		private readonly DockStyle dockBorder;
		private readonly Control control;

		/// <summary>
		/// Data for a window on a side of the host.
		/// </summary>
		public AutoHideAnimationEventArgs(DockStyle dockBorder, Control control)
		{
			this.dockBorder = dockBorder;
			this.control = control;
		}

		/// <summary>
		/// The side of the host the window slides from.
		/// </summary>
		public DockStyle DockBorder
		{
			get { return dockBorder; }
		}

		/// <summary>
		/// The docked control; its size is zero once it has slid in.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}
	}
}

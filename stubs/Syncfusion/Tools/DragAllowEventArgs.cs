// Stand-in for Syncfusion.Windows.Forms.Tools.DragAllowEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Asks whether the user may start dragging a docked window; set Cancel to refuse.
	/// </summary>
	public class DragAllowEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly Control control;

		/// <summary>
		/// A request to drag a docked control.
		/// </summary>
		public DragAllowEventArgs(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// The docked control the user is dragging.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}
	}
}

// Stand-in for Syncfusion.Windows.Forms.Tools.DockAllowEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Asks whether a dragged window may dock at a place; set Cancel to refuse.
	/// </summary>
	public class DockAllowEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly Control targetControl;
		private readonly DockingStyle dockStyle;

		/// <summary>
		/// A request to dock onto a target with a style.
		/// </summary>
		public DockAllowEventArgs(Control targetControl, DockingStyle dockStyle)
		{
			this.targetControl = targetControl;
			this.dockStyle = dockStyle;
		}

		/// <summary>
		/// The control (the host form, or the floating window's owner) the window would dock onto.
		/// </summary>
		public Control TargetControl
		{
			get { return targetControl; }
		}

		/// <summary>
		/// How the window would dock there.
		/// </summary>
		public DockingStyle DockStyle
		{
			get { return dockStyle; }
		}
	}
}

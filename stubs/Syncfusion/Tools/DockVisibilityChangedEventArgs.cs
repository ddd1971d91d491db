// Stand-in for Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A docked window that was shown or hidden.
	/// </summary>
	public class DockVisibilityChangedEventArgs : System.EventArgs
	{
		private readonly Control control;

		/// <summary>
		/// Data for a control whose visibility changed.
		/// </summary>
		public DockVisibilityChangedEventArgs(Control control)
		{
			this.control = control;
		}

		/// <summary>
		/// The docked control.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}
	}
}

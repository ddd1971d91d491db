// Stand-in for Syncfusion.Windows.Forms.CancelMouseEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Mouse event data that a handler can cancel (for example to stop a popup menu from opening).
	/// </summary>
	public class CancelMouseEventArgs : System.Windows.Forms.MouseEventArgs
	{
		/// <summary>
		/// Wraps the mouse data of the event.
		/// </summary>
		public CancelMouseEventArgs(MouseEventArgs e)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
		}

		/// <summary>
		/// Set to true to cancel the operation.
		/// </summary>
		public bool Cancel { get; set; }
	}
}

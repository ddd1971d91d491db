// Stand-in for Syncfusion.Windows.Forms.ShowContextMenuEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Raised when a control is about to show its context menu; the handler shows it.
	/// </summary>
	public class ShowContextMenuEventArgs : System.EventArgs
	{
	}
}

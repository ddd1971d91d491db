// Stand-in for Syncfusion.Windows.Forms.Tools.DockAllowEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a docking manager's question whether a window may dock at a place.
	/// </summary>
	public delegate void DockAllowEventHandler(object sender, DockAllowEventArgs e);
}

// Stand-in for Syncfusion.Windows.Forms.ShowContextMenuEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Handles a request to show a context menu.
	/// </summary>
	public delegate void ShowContextMenuEventHandler(object sender, ShowContextMenuEventArgs e);
}

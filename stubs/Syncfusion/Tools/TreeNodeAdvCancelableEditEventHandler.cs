// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvCancelableEditEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles the validation of a tree node's edited text.
	/// </summary>
	public delegate void TreeNodeAdvCancelableEditEventHandler(object sender, TreeNodeAdvCancelableEditEventArgs e);
}

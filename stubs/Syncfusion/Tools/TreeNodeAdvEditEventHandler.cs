// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a tree node's edited text having been accepted.
	/// </summary>
	public delegate void TreeNodeAdvEditEventHandler(object sender, TreeNodeAdvEditEventArgs e);
}

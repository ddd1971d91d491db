// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewAdvCancelableNodeEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a cancelable tree node operation (such as expanding).
	/// </summary>
	public delegate void TreeViewAdvCancelableNodeEventHandler(object sender, TreeViewAdvCancelableNodeEventArgs e);
}

// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvBeforeEditEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a tree node about to be edited.
	/// </summary>
	public delegate void TreeNodeAdvBeforeEditEventHandler(object sender, TreeNodeAdvBeforeEditEventArgs e);
}

// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewAdvCancelableNodeEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tree node about to change (for example to expand); set Cancel to prevent it.
	/// </summary>
	public class TreeViewAdvCancelableNodeEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly TreeNodeAdv node;

		/// <summary>
		/// Data for a node.
		/// </summary>
		public TreeViewAdvCancelableNodeEventArgs(TreeNodeAdv node)
		{
			this.node = node;
		}

		/// <summary>
		/// The node.
		/// </summary>
		public TreeNodeAdv Node
		{
			get { return node; }
		}
	}
}

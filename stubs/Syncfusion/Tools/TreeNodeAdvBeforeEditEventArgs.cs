// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvBeforeEditEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tree node about to be edited; set Cancel to keep the editor closed.
	/// </summary>
	public class TreeNodeAdvBeforeEditEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly TreeNodeAdv node;

		/// <summary>
		/// Data for a node about to be edited.
		/// </summary>
		public TreeNodeAdvBeforeEditEventArgs(TreeNodeAdv node)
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

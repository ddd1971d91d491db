// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tree node and the text the user entered for it.
	/// </summary>
	public class TreeNodeAdvEditEventArgs : System.EventArgs
	{
		private readonly TreeNodeAdv node;
		private readonly string label;

		/// <summary>
		/// Data for a node edited to a text.
		/// </summary>
		public TreeNodeAdvEditEventArgs(TreeNodeAdv node, string label)
		{
			this.node = node;
			this.label = label;
		}

		/// <summary>
		/// The edited node.
		/// </summary>
		public TreeNodeAdv Node
		{
			get { return node; }
		}

		/// <summary>
		/// The text the user entered.
		/// </summary>
		public string Label
		{
			get { return label; }
		}
	}
}

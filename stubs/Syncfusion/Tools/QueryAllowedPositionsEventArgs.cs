// Stand-in for Syncfusion.Windows.Forms.Tools.QueryAllowedPositionsEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Asks where a dragged item may drop relative to the node under the mouse.
	/// </summary>
	public class QueryAllowedPositionsEventArgs : System.EventArgs
	{
		private readonly TreeNodeAdv highlightNode;

		/// <summary>
		/// Data for a node; all positions are allowed and the node is highlighted until a handler
		/// says otherwise.
		/// </summary>
		public QueryAllowedPositionsEventArgs(TreeNodeAdv highlightNode)
		{
			this.highlightNode = highlightNode;
			AllowedPositions = TreeViewDropPositions.AboveNode | TreeViewDropPositions.BelowNode | TreeViewDropPositions.OnNode;
			ShowSelectionHighlight = true;
		}

		/// <summary>
		/// The node under the mouse.
		/// </summary>
		public TreeNodeAdv HighlightNode
		{
			get { return highlightNode; }
		}

		/// <summary>
		/// The positions where a drop is allowed.
		/// </summary>
		public TreeViewDropPositions AllowedPositions { get; set; }

		/// <summary>
		/// Whether a drop onto the node shows the node highlighted.
		/// </summary>
		public bool ShowSelectionHighlight { get; set; }
	}
}

// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewDropPositions, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Where a dragged item may be dropped relative to the highlighted node.
	/// </summary>
	[Flags]
	public enum TreeViewDropPositions
	{
		/// <summary>Nowhere.</summary>
		None = 0,
		/// <summary>Above the node, as its previous sibling.</summary>
		AboveNode = 1,
		/// <summary>Below the node, as its next sibling.</summary>
		BelowNode = 2,
		/// <summary>On the node, as a child.</summary>
		OnNode = 4
	}
}

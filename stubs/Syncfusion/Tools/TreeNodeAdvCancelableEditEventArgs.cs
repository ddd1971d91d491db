// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvCancelableEditEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The text entered for a tree node, before it is applied. Set Cancel to refuse it; then
	/// ContinueEditing says whether the editor stays open for another try.
	/// </summary>
	public class TreeNodeAdvCancelableEditEventArgs : TreeNodeAdvEditEventArgs
	{
		/// <summary>
		/// Data for a node edited to a text; the editor stays open if the text is refused.
		/// </summary>
		public TreeNodeAdvCancelableEditEventArgs(TreeNodeAdv node, string label)
			: base(node, label)
		{
			ContinueEditing = true;
		}

		/// <summary>
		/// Set to true to refuse the text.
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// When the text is refused: true keeps the editor open, false closes it and keeps the old text.
		/// </summary>
		public bool ContinueEditing { get; set; }
	}
}

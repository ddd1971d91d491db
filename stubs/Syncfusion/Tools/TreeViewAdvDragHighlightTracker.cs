// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewAdvDragHighlightTracker, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Shows, while something is dragged over a <see cref="TreeViewAdv"/>, where it would drop:
	/// above, below or onto the node under the mouse. For each node it asks
	/// <see cref="QueryAllowedPositionsForNode"/> which positions are allowed; the top and bottom
	/// edge sensitivities decide between above, on and below.
	/// </summary>
	public class TreeViewAdvDragHighlightTracker : IDisposable
	{
		private TreeViewAdv treeView;
		private TreeNodeAdv highlightNode;
		private TreeViewDropPositions dropPosition;
		private int edgeSensitivityOnTop = 4;
		private int edgeSensitivityAtBottom = 4;

		/// <summary>
		/// Raised for the node under the mouse, to learn where a drop is allowed.
		/// </summary>
		public event QueryAllowedPositionsEventHandler QueryAllowedPositionsForNode;

		/// <summary>
		/// Creates a tracker for a tree.
		/// </summary>
		public TreeViewAdvDragHighlightTracker(TreeViewAdv treeView)
		{
			if (treeView == null)
			{
				throw new ArgumentNullException("treeView");
			}
			this.treeView = treeView;
		}

		/// <summary>
		/// The node the drop would go to (also when no position is allowed on it); null when
		/// nothing is highlighted.
		/// </summary>
		public TreeNodeAdv HighlightNode
		{
			get { return highlightNode; }
		}

		/// <summary>
		/// Where relative to <see cref="HighlightNode"/> the drop would go; None when nowhere.
		/// </summary>
		public TreeViewDropPositions DropPosition
		{
			get { return dropPosition; }
		}

		/// <summary>
		/// Pixels from the top of a node within which the drop goes above it.
		/// </summary>
		public int EdgeSensitivityOnTop
		{
			get { return edgeSensitivityOnTop; }
			set { edgeSensitivityOnTop = Math.Max(0, value); }
		}

		/// <summary>
		/// Pixels from the bottom of a node within which the drop goes below it.
		/// </summary>
		public int EdgeSensitivityAtBottom
		{
			get { return edgeSensitivityAtBottom; }
			set { edgeSensitivityAtBottom = Math.Max(0, value); }
		}

		/// <summary>
		/// Highlights the drop place for the mouse at a point (tree client coordinates) over a
		/// node; a null node clears the highlight. Near the top or bottom edge of the tree it
		/// scrolls.
		/// </summary>
		public void SetHighlightNode(TreeNodeAdv node, Point point)
		{
			if (treeView == null)
			{
				return;
			}
			treeView.ScrollNearEdge(point);
			if (node == null)
			{
				ClearHighlightNode();
				return;
			}
			QueryAllowedPositionsEventArgs args = new QueryAllowedPositionsEventArgs(node);
			if (QueryAllowedPositionsForNode != null)
			{
				QueryAllowedPositionsForNode(this, args);
			}
			TreeViewDropPositions allowed = args.AllowedPositions;
			Rectangle bounds = treeView.GetNodeBounds(node);
			TreeViewDropPositions position = TreeViewDropPositions.None;
			if (!bounds.IsEmpty)
			{
				int fromTop = point.Y - bounds.Top;
				int fromBottom = bounds.Bottom - point.Y;
				if ((allowed & TreeViewDropPositions.AboveNode) != 0 && fromTop < edgeSensitivityOnTop)
				{
					position = TreeViewDropPositions.AboveNode;
				}
				else if ((allowed & TreeViewDropPositions.BelowNode) != 0 && fromBottom <= edgeSensitivityAtBottom)
				{
					position = TreeViewDropPositions.BelowNode;
				}
				else if ((allowed & TreeViewDropPositions.OnNode) != 0)
				{
					position = TreeViewDropPositions.OnNode;
				}
				else if ((allowed & TreeViewDropPositions.AboveNode) != 0 && fromTop < bounds.Height / 2)
				{
					position = TreeViewDropPositions.AboveNode;
				}
				else if ((allowed & TreeViewDropPositions.BelowNode) != 0)
				{
					position = TreeViewDropPositions.BelowNode;
				}
				else if ((allowed & TreeViewDropPositions.AboveNode) != 0)
				{
					position = TreeViewDropPositions.AboveNode;
				}
			}
			highlightNode = node;
			dropPosition = position;
			treeView.SetDragHighlight(node, position, args.ShowSelectionHighlight);
		}

		/// <summary>
		/// Removes the highlight.
		/// </summary>
		public void ClearHighlightNode()
		{
			highlightNode = null;
			dropPosition = TreeViewDropPositions.None;
			if (treeView != null)
			{
				treeView.SetDragHighlight(null, TreeViewDropPositions.None, false);
			}
		}

		/// <summary>
		/// Removes the highlight and lets go of the tree.
		/// </summary>
		void IDisposable.Dispose()
		{
			ClearHighlightNode();
			treeView = null;
		}
	}
}

// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A node of a <see cref="TreeViewAdv"/>: text, tag, child nodes, expanded state, height,
	/// font, text color and the images shown on its left.
	/// </summary>
	public class TreeNodeAdv
	{
		private string text = string.Empty;
		private TreeNodeAdvCollection nodes;
		private TreeNodeAdvCollection ownerCollection;
		private bool expanded;
		private int height;
		private Font font;
		private Color textColor = Color.Empty;
		private int[] leftImageIndices = new int[0];

		/// <summary>
		/// Creates a node with no text.
		/// </summary>
		public TreeNodeAdv()
		{
		}

		/// <summary>
		/// Creates a node with a text.
		/// </summary>
		public TreeNodeAdv(string text)
		{
			this.text = text ?? string.Empty;
		}

		/// <summary>
		/// The text shown.
		/// </summary>
		public virtual string Text
		{
			get { return text; }
			set
			{
				text = value ?? string.Empty;
				Changed();
			}
		}

		/// <summary>
		/// Any object the caller keeps with the node.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// The child nodes.
		/// </summary>
		public TreeNodeAdvCollection Nodes
		{
			get
			{
				if (nodes == null)
				{
					nodes = new TreeNodeAdvCollection(this);
				}
				return nodes;
			}
		}

		/// <summary>
		/// The node whose children include this one; null for a top-level or unattached node.
		/// </summary>
		public TreeNodeAdv Parent
		{
			get { return ownerCollection != null ? ownerCollection.OwnerNode : null; }
		}

		/// <summary>
		/// The tree showing the node, or null when it is not in a tree.
		/// </summary>
		public TreeViewAdv TreeView
		{
			get
			{
				int depth = 0;
				for (TreeNodeAdv node = this; node != null && depth < 1000; node = node.Parent, depth++)
				{
					if (node.ownerCollection != null && node.ownerCollection.OwnerTree != null)
					{
						return node.ownerCollection.OwnerTree;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Whether the node has child nodes.
		/// </summary>
		public bool HasChildren
		{
			get { return nodes != null && nodes.Count > 0; }
		}

		/// <summary>
		/// Whether the children are shown. Setting true expands (the tree may cancel it in
		/// BeforeExpand); setting false collapses.
		/// </summary>
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (value)
				{
					Expand();
				}
				else if (expanded)
				{
					expanded = false;
					Changed();
				}
			}
		}

		/// <summary>
		/// Height of the node's row in pixels; unless set, enough for its font and images.
		/// </summary>
		public int Height
		{
			get
			{
				if (height > 0)
				{
					return height;
				}
				TreeViewAdv tree = TreeView;
				Font rowFont = font ?? (tree != null ? tree.Font : System.Windows.Forms.Control.DefaultFont);
				int imageHeight = tree != null && tree.LeftImageList != null && leftImageIndices.Length > 0 ? tree.LeftImageList.ImageSize.Height : 0;
				return Math.Max(rowFont.Height + 4, imageHeight + 2);
			}
			set
			{
				height = Math.Max(0, value);
				Changed();
			}
		}

		/// <summary>
		/// The font of the text; null uses the tree's font.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set
			{
				font = value;
				Changed();
			}
		}

		/// <summary>
		/// The color of the text; Color.Empty uses the tree's ForeColor.
		/// </summary>
		public Color TextColor
		{
			get { return textColor; }
			set
			{
				textColor = value;
				Changed();
			}
		}

		/// <summary>
		/// Indices (in the tree's LeftImageList) of the images shown left of the text.
		/// </summary>
		public int[] LeftImageIndices
		{
			get { return leftImageIndices; }
			set
			{
				leftImageIndices = value ?? new int[0];
				Changed();
			}
		}

		/// <summary>
		/// Shows the children, unless a BeforeExpand handler of the tree cancels.
		/// </summary>
		public void Expand()
		{
			if (expanded)
			{
				return;
			}
			TreeViewAdv tree = TreeView;
			if (tree != null && !tree.RaiseBeforeExpand(this))
			{
				return;
			}
			expanded = true;
			Changed();
		}

		/// <summary>
		/// Expands the node and all nodes below it.
		/// </summary>
		public void ExpandAll()
		{
			Expand();
			if (nodes != null)
			{
				foreach (TreeNodeAdv child in nodes)
				{
					child.ExpandAll();
				}
			}
		}

		/// <summary>
		/// Collapses the node and all nodes below it.
		/// </summary>
		public void CollapseAll()
		{
			if (nodes != null)
			{
				foreach (TreeNodeAdv child in nodes)
				{
					child.CollapseAll();
				}
			}
			Expanded = false;
		}

		/// <summary>
		/// Takes the node out of the list it belongs to.
		/// </summary>
		public void Remove()
		{
			if (ownerCollection != null)
			{
				ownerCollection.Remove(this);
			}
		}

		/// <summary>
		/// Moves the node next to another node (as its sibling), before or after it.
		/// </summary>
		public void Move(TreeNodeAdv targetNode, NodePositions position)
		{
			if (targetNode == null || targetNode == this)
			{
				return;
			}
			TreeNodeAdvCollection target = targetNode.ownerCollection;
			if (target == null)
			{
				throw new InvalidOperationException("The target node is not in a tree.");
			}
			Remove();
			int index = target.IndexOf(targetNode);
			target.Insert(position == NodePositions.After ? index + 1 : index, this);
		}

		/// <summary>
		/// Moves the node to the end of a list of nodes (for example another node's children).
		/// </summary>
		public void Move(TreeNodeAdvCollection destination)
		{
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}
			Remove();
			destination.Add(this);
		}

		/// <summary>
		/// The list the node belongs to (as a child or top-level node).
		/// </summary>
		internal TreeNodeAdvCollection OwnerCollection
		{
			get { return ownerCollection; }
		}

		internal void SetOwner(TreeNodeAdvCollection collection)
		{
			ownerCollection = collection;
		}

		/// <summary>
		/// Tells the tree to lay out and repaint.
		/// </summary>
		private void Changed()
		{
			TreeViewAdv tree = TreeView;
			if (tree != null)
			{
				tree.OnNodesChanged();
			}
		}

		/// <summary>
		/// The node's text.
		/// </summary>
		public override string ToString()
		{
			return text;
		}
	}
}

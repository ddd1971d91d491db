// Stand-in for Syncfusion.Windows.Forms.Tools.TreeNodeAdvCollection, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// An ordered list of tree nodes: the children of a node, the top-level nodes of a tree, or a
	/// free-standing list (created with the public constructor) used to gather nodes.
	/// A node added to the children of a node (or to a tree) gets that node as its Parent; adding
	/// it to a free-standing list does not change its Parent.
	/// </summary>
	public class TreeNodeAdvCollection : IEnumerable
	{
		private readonly List<TreeNodeAdv> list = new List<TreeNodeAdv>();
		private readonly TreeNodeAdv ownerNode;
		private readonly TreeViewAdv ownerTree;

		/// <summary>
		/// Creates a free-standing list of nodes.
		/// </summary>
		public TreeNodeAdvCollection()
		{
		}

		/// <summary>
		/// The children of a node.
		/// </summary>
		internal TreeNodeAdvCollection(TreeNodeAdv ownerNode)
		{
			this.ownerNode = ownerNode;
		}

		/// <summary>
		/// The top-level nodes of a tree.
		/// </summary>
		internal TreeNodeAdvCollection(TreeViewAdv ownerTree)
		{
			this.ownerTree = ownerTree;
		}

		/// <summary>
		/// Number of nodes.
		/// </summary>
		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		/// The node at a position.
		/// </summary>
		public TreeNodeAdv this[int index]
		{
			get { return list[index]; }
		}

		/// <summary>
		/// The node owning this list (null for top-level and free-standing lists).
		/// </summary>
		internal TreeNodeAdv OwnerNode
		{
			get { return ownerNode; }
		}

		/// <summary>
		/// The tree this list is the top level of (null otherwise).
		/// </summary>
		internal TreeViewAdv OwnerTree
		{
			get { return ownerTree; }
		}

		private bool IsAttached
		{
			get { return ownerNode != null || ownerTree != null; }
		}

		/// <summary>
		/// Adds a node at the end (a node already in this list moves to the end); returns its position.
		/// </summary>
		public int Add(TreeNodeAdv node)
		{
			Insert(list.Count, node);
			return list.IndexOf(node);
		}

		/// <summary>
		/// Inserts a node at a position (a node already in this list is moved there).
		/// </summary>
		public void Insert(int index, TreeNodeAdv node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			CheckNotAncestor(node);
			int existing = list.IndexOf(node);
			if (existing >= 0)
			{
				list.RemoveAt(existing);
				if (existing < index)
				{
					index--;
				}
			}
			index = Math.Max(0, Math.Min(index, list.Count));
			list.Insert(index, node);
			Attach(node);
			NotifyChanged();
		}

		/// <summary>
		/// Inserts the nodes of another list at a position, keeping their order.
		/// </summary>
		public void InsertRange(int index, TreeNodeAdvCollection nodes)
		{
			if (nodes == null)
			{
				throw new ArgumentNullException("nodes");
			}
			TreeNodeAdv[] toInsert = nodes.list.ToArray();
			foreach (TreeNodeAdv node in toInsert)
			{
				Insert(index, node);
				index = list.IndexOf(node) + 1;
			}
		}

		/// <summary>
		/// Removes a node (nothing happens if it is not in the list).
		/// </summary>
		public void Remove(TreeNodeAdv node)
		{
			int index = list.IndexOf(node);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes the node at a position.
		/// </summary>
		public void RemoveAt(int index)
		{
			TreeNodeAdv node = list[index];
			list.RemoveAt(index);
			Detach(node);
			NotifyChanged();
		}

		/// <summary>
		/// Position of a node, or -1.
		/// </summary>
		public int IndexOf(TreeNodeAdv node)
		{
			return list.IndexOf(node);
		}

		/// <summary>
		/// Whether the node is in the list.
		/// </summary>
		public bool Contains(TreeNodeAdv node)
		{
			return list.Contains(node);
		}

		/// <summary>
		/// Removes all nodes.
		/// </summary>
		public void Clear()
		{
			TreeNodeAdv[] removed = list.ToArray();
			list.Clear();
			foreach (TreeNodeAdv node in removed)
			{
				Detach(node);
			}
			NotifyChanged();
		}

		/// <summary>
		/// Sorts the nodes with a comparer of TreeNodeAdv objects.
		/// </summary>
		public void Sort(IComparer comparer)
		{
			if (comparer == null)
			{
				throw new ArgumentNullException("comparer");
			}
			// a stable merge of equal nodes keeps their current order
			List<TreeNodeAdv> sorted = new List<TreeNodeAdv>(list);
			Comparison<TreeNodeAdv> comparison = (a, b) =>
			{
				int result = comparer.Compare(a, b);
				return result != 0 ? result : list.IndexOf(a).CompareTo(list.IndexOf(b));
			};
			sorted.Sort(comparison);
			list.Clear();
			list.AddRange(sorted);
			NotifyChanged();
		}

		/// <summary>
		/// Enumerates the nodes in order.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return list.ToArray().GetEnumerator();
		}

		/// <summary>
		/// The tree this list shows in, or null.
		/// </summary>
		internal TreeViewAdv TreeView
		{
			get { return ownerTree ?? (ownerNode != null ? ownerNode.TreeView : null); }
		}

		private void CheckNotAncestor(TreeNodeAdv node)
		{
			for (TreeNodeAdv ancestor = ownerNode; ancestor != null; ancestor = ancestor.Parent)
			{
				if (ancestor == node)
				{
					throw new ArgumentException("A node cannot be added below itself.");
				}
			}
		}

		private void Attach(TreeNodeAdv node)
		{
			if (!IsAttached)
			{
				return;
			}
			node.SetOwner(this);
		}

		private void Detach(TreeNodeAdv node)
		{
			if (IsAttached && node.OwnerCollection == this)
			{
				TreeViewAdv tree = TreeView;
				node.SetOwner(null);
				if (tree != null)
				{
					tree.OnNodeRemoved(node);
				}
			}
		}

		private void NotifyChanged()
		{
			TreeViewAdv tree = TreeView;
			if (tree != null)
			{
				tree.OnNodesChanged();
			}
		}
	}
}

using System;
using System.Collections.Generic;

namespace PrivaLia.Utility
{
	/// <summary>
	/// A node of a tree of values (for example the stack of expressions being evaluated).
	/// </summary>
	[Serializable]
	public class TreeNode<T>
	{
		private readonly T value;
		private TreeNode<T> parent;
		private readonly List<TreeNode<T>> children = new List<TreeNode<T>>();

		/// <summary>
		/// Creates a root node holding value.
		/// </summary>
		public TreeNode(T value)
		{
			this.value = value;
		}

		/// <summary>
		/// The value held by this node.
		/// </summary>
		public T Value
		{
			get { return value; }
		}

		/// <summary>
		/// The node above this one; null for the root.
		/// </summary>
		public TreeNode<T> Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// The nodes directly below this one, in the order they were added.
		/// </summary>
		public IList<TreeNode<T>> Children
		{
			get { return children.AsReadOnly(); }
		}

		/// <summary>
		/// The topmost node of the tree this node belongs to.
		/// </summary>
		public TreeNode<T> Root
		{
			get
			{
				TreeNode<T> node = this;
				while (node.parent != null)
				{
					node = node.parent;
				}
				return node;
			}
		}

		/// <summary>
		/// Adds a child node holding childValue and returns it.
		/// </summary>
		public TreeNode<T> AddChild(T childValue)
		{
			TreeNode<T> child = new TreeNode<T>(childValue);
			child.parent = this;
			children.Add(child);
			return child;
		}

		/// <summary>
		/// Enumerates the values of this node and its descendants, depth first (pre-order).
		/// </summary>
		public IEnumerator<T> GetDepthFirstEnumerator()
		{
			Stack<TreeNode<T>> pending = new Stack<TreeNode<T>>();
			pending.Push(this);
			while (pending.Count > 0)
			{
				TreeNode<T> node = pending.Pop();
				yield return node.value;
				for (int i = node.children.Count - 1; i >= 0; i--)
				{
					pending.Push(node.children[i]);
				}
			}
		}
	}
}

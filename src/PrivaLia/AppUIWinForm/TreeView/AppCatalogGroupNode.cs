using System;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.Application;
using PrivaLia.Application.Navigation;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of a catalog group (an application catalog, Favourites, All Navigation, ...).
	/// </summary>
	public class AppCatalogGroupNode : AppTreeNode
	{
		private const string CatalogImageKey = "Catalog";

		private readonly CVCatalogGroup cvCatalogGroup;
		private int index;

		/// <summary>
		/// Creates the node of the group, showing the group's name.
		/// </summary>
		public AppCatalogGroupNode(CVCatalogGroup cvCatalogGroup) : this(cvCatalogGroup.Name, cvCatalogGroup)
		{
		}

		/// <summary>
		/// Creates the node of the group with the given text.
		/// </summary>
		public AppCatalogGroupNode(string text, CVCatalogGroup cvCatalogGroup) : base(cvCatalogGroup, text, CatalogImageKey)
		{
			this.cvCatalogGroup = cvCatalogGroup;
			index = cvCatalogGroup.SavedIndex;
		}

		/// <summary>
		/// The catalog group of the node.
		/// </summary>
		public CVCatalogGroup CVCatalogGroup
		{
			get { return cvCatalogGroup; }
		}

		/// <summary>
		/// The group's type (read through to the group).
		/// </summary>
		public CatalogGroupType CatalogGroupType
		{
			get { return cvCatalogGroup.CatalogGroupType; }
		}

		/// <summary>
		/// The group's record id.
		/// </summary>
		public long RecordId
		{
			get { return cvCatalogGroup.RecordId; }
		}

		/// <summary>
		/// The node's position among its siblings: as recorded in the user's setting, or as found by
		/// the last SetIndex; -1 when neither is known.
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// Records the node's current position among its siblings.
		/// </summary>
		public void SetIndex()
		{
			if (Parent != null)
			{
				index = Parent.Nodes.IndexOf(this);
			}
			else if (TreeView != null)
			{
				index = TreeView.Nodes.IndexOf(this);
			}
		}

		/// <summary>
		/// Sorts the child nodes in the given style.
		/// </summary>
		public void SortChildren(SortStyle sortStyle)
		{
			Nodes.Sort(new AppClientTreeNodeComparer(sortStyle));
		}

		/// <summary>
		/// Returns the child node of the item, adding one (opened by the action) when there is none.
		/// </summary>
		public TreeNodeAdv AddApplicationItemNode(CVApplicationItem cvApplicationItem, BaseAction action)
		{
			TreeNodeAdv node = GetChildApplicationItemNode(cvApplicationItem);
			if (node != null)
			{
				return node;
			}
			if (cvApplicationItem is CVBinder)
			{
				node = new AppBinderNode((CVBinder)cvApplicationItem, action);
			}
			else if (cvApplicationItem is CVSnapshot)
			{
				node = new AppSnapshotNode((CVSnapshot)cvApplicationItem, action);
			}
			else if (cvApplicationItem is CVNavItem)
			{
				node = new AppSearchNode((CVNavItem)cvApplicationItem, action);
			}
			else
			{
				throw new ArgumentException("No catalog node for " + cvApplicationItem.GetType().Name, "cvApplicationItem");
			}
			Nodes.Add(node);
			return node;
		}

		/// <summary>
		/// Removes every child node of the item.
		/// </summary>
		public void RemoveApplicationItemNode(CVApplicationItem cvApplicationItem)
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
			{
				AppTreeNode child = Nodes[i] as AppTreeNode;
				if (child != null && IsSameItem(child.CVApplicationItem, cvApplicationItem))
				{
					Nodes.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// The child node of the item, or null when there is none.
		/// </summary>
		public TreeNodeAdv GetChildApplicationItemNode(CVApplicationItem cvApplicationItem)
		{
			foreach (TreeNodeAdv node in Nodes)
			{
				AppTreeNode child = node as AppTreeNode;
				if (child != null && IsSameItem(child.CVApplicationItem, cvApplicationItem))
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// True when the node is this node's parent or one of its ancestors.
		/// </summary>
		public bool IsParent(TreeNodeAdv node)
		{
			for (TreeNodeAdv parent = Parent; parent != null; parent = parent.Parent)
			{
				if (parent == node)
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsSameItem(CVApplicationItem first, CVApplicationItem second)
		{
			if (first == null || second == null)
			{
				return false;
			}
			if (first is CVSnapshot && second is CVSnapshot)
			{
				return ((CVSnapshot)first).Matches((CVSnapshot)second);
			}
			return first.Equals(second) || (first.GetType() == second.GetType() && first.RecordId == second.RecordId);
		}
	}
}

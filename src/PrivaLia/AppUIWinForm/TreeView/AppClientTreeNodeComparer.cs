using System;
using System.Collections;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Application.Navigation;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Orders catalog nodes in a sort style: by text A to Z or Z to A, or (Custom) the most used
	/// searches first, then by text. The groups of All Navigation (Related, All Searches, All
	/// Bookmarks) stay below its items, in that order.
	/// </summary>
	public class AppClientTreeNodeComparer : IComparer
	{
		private readonly SortStyle sortStyle;

		/// <summary>
		/// Creates a comparer for the style.
		/// </summary>
		public AppClientTreeNodeComparer(SortStyle sortStyle)
		{
			this.sortStyle = sortStyle;
		}

		/// <summary>
		/// Compares two catalog nodes.
		/// </summary>
		public int Compare(object x, object y)
		{
			TreeNodeAdv first = x as TreeNodeAdv;
			TreeNodeAdv second = y as TreeNodeAdv;
			if (first == null || second == null)
			{
				return (first == null ? 0 : 1) - (second == null ? 0 : 1);
			}
			int byGroup = GetNavigationGroupRank(first).CompareTo(GetNavigationGroupRank(second));
			if (byGroup != 0)
			{
				return byGroup;
			}
			if (sortStyle == SortStyle.Custom)
			{
				int byUse = GetTimesInvoked(second).CompareTo(GetTimesInvoked(first));
				if (byUse != 0)
				{
					return byUse;
				}
				return string.Compare(first.Text, second.Text, StringComparison.CurrentCultureIgnoreCase);
			}
			int byText = string.Compare(first.Text, second.Text, StringComparison.CurrentCultureIgnoreCase);
			return sortStyle == SortStyle.AlphaStraightDESC ? -byText : byText;
		}

		private static int GetNavigationGroupRank(TreeNodeAdv node)
		{
			AppCatalogGroupNode group = node as AppCatalogGroupNode;
			CatalogGroupType type = group != null ? group.CatalogGroupType : CatalogGroupType.Global;
			return type == CatalogGroupType.Related || type == CatalogGroupType.AllSearches || type == CatalogGroupType.AllBookmarks ? (int)type : 0;
		}

		private static int GetTimesInvoked(TreeNodeAdv node)
		{
			AppTreeNode appNode = node as AppTreeNode;
			CVNavItem navItem = appNode != null ? appNode.CVApplicationItem as CVNavItem : null;
			return navItem != null && navItem.DBNavItem != null ? navItem.DBNavItem.TimesInvoked : 0;
		}
	}
}

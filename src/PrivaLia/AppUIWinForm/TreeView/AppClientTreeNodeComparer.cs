using System;
using System.Collections;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Application.Navigation;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Orders catalog nodes in a sort style: by text A to Z or Z to A, or (Custom) the most used
	/// searches first, then by text.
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

		private static int GetTimesInvoked(TreeNodeAdv node)
		{
			AppTreeNode appNode = node as AppTreeNode;
			CVNavItem navItem = appNode != null ? appNode.CVApplicationItem as CVNavItem : null;
			return navItem != null && navItem.DBNavItem != null ? navItem.DBNavItem.TimesInvoked : 0;
		}
	}
}

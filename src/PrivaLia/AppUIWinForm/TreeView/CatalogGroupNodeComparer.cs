using System;
using System.Collections;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Orders the top-level catalog groups: Favourites, Dashboard, All Navigation and Maps first,
	/// then the application groups in their recorded order (by name when none is recorded).
	/// </summary>
	public class CatalogGroupNodeComparer : IComparer
	{
		/// <summary>
		/// Compares two top-level catalog nodes.
		/// </summary>
		public int Compare(object x, object y)
		{
			AppCatalogGroupNode first = x as AppCatalogGroupNode;
			AppCatalogGroupNode second = y as AppCatalogGroupNode;
			if (first == null || second == null)
			{
				return (first == null ? 1 : 0) - (second == null ? 1 : 0);
			}
			int byRank = GetRank(first.CatalogGroupType).CompareTo(GetRank(second.CatalogGroupType));
			if (byRank != 0)
			{
				return byRank;
			}
			if (first.Index >= 0 && second.Index >= 0 && first.Index != second.Index)
			{
				return first.Index.CompareTo(second.Index);
			}
			return string.Compare(first.Text, second.Text, StringComparison.CurrentCultureIgnoreCase);
		}

		private static int GetRank(CatalogGroupType type)
		{
			switch (type)
			{
				case CatalogGroupType.Favorites:
					return 0;
				case CatalogGroupType.Dashboard:
					return 1;
				case CatalogGroupType.AllNavigation:
					return 2;
				case CatalogGroupType.Map:
					return 3;
				default:
					return 4;
			}
		}
	}
}

using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// The kind of an application catalog group, or of the catalog item help is asked for.
	/// </summary>
	public enum CatalogGroupType
	{
		/// <summary>A group of the application assembly shown at the top level.</summary>
		Global,
		/// <summary>A plain folder (e.g. Reports).</summary>
		Folder,
		/// <summary>An application catalog group.</summary>
		ApplicationGroup,
		/// <summary>A catalog group nested in another.</summary>
		ApplicationSubGroup,
		/// <summary>The configuration (system administration) group.</summary>
		SystemAdmin,
		/// <summary>The user's favourites.</summary>
		Favorites,
		/// <summary>Navigation items related to the open binders.</summary>
		Related,
		/// <summary>All navigation items.</summary>
		AllNavigation,
		/// <summary>All searches.</summary>
		AllSearches,
		/// <summary>All bookmarks.</summary>
		AllBookmarks,
		/// <summary>The user's and shared reports.</summary>
		MyReports,
		/// <summary>The dashboard.</summary>
		Dashboard,
		/// <summary>Maps.</summary>
		Map,
		/// <summary>Help for a navigation button.</summary>
		NavigationButton,
		/// <summary>Help for a binder page.</summary>
		BinderPage,
		/// <summary>Help for a sheet button.</summary>
		SheetButton,
		/// <summary>Help for a bookmark button.</summary>
		BookmarkButton,
		/// <summary>Help for an action list button.</summary>
		ActionListButton,
		/// <summary>Help for an action menu button.</summary>
		ActionMenuButton
	}
}

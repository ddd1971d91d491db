using PrivaLia.Application;
using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	/// <summary>
	/// A change of the user's UI settings: what changed, and the catalog item concerned if any.
	/// </summary>
	public class UISettingsEventArgs : System.EventArgs
	{
		/// <summary>
		/// What changed. Names raised under one name and tested under another share a value:
		/// AutoCommitChanged is AutoCommit, DataContextPanelChanged is ShowContextPanel.
		/// </summary>
		public enum UISettingsHint
		{
			Menubar,
			Toolbar,
			Statusbar,
			AppCatalog,
			ShowContextPanel,
			AddBookmarkDialog,
			HelpPanel,
			UpdateDataContext,
			All,
			AreaLockData,
			AutoCommit,
			ShowTechnicalHelpPanel,
			ExcludeTemporaryListFindList,
			ShowDiagnosticsPanel,
			Layout,
			Generic,
			UserAddedLink,
			UserChangedLinks,
			UserRemovedLink,
			UserAddedLinks,
			UserChangedAppCatalogIcons,
			UserAddedApplicationItemToFavorites,
			UserAddedSearchToFavorites,
			UserAddedSearchToFavoritesFailed,
			UserAddedSnapshotToFavorites,
			UserResortedAppItems,
			UserResetCustomCatalogs,
			UserRefreshedNavCatalogs,
			AutoCommitChanged = AutoCommit,
			DataContextPanelChanged = ShowContextPanel
		}

		private readonly UISettingsHint hint;
		private readonly CVApplicationItem cvApplicationItem;

		/// <summary>
		/// A change of the given kind.
		/// </summary>
		public UISettingsEventArgs(UISettingsHint hint)
			: this(hint, null)
		{
		}

		/// <summary>
		/// A change of the given kind concerning a catalog item.
		/// </summary>
		public UISettingsEventArgs(UISettingsHint hint, CVApplicationItem cvApplicationItem)
		{
			this.hint = hint;
			this.cvApplicationItem = cvApplicationItem;
		}

		/// <summary>
		/// What changed.
		/// </summary>
		public UISettingsHint Hint
		{
			get { return hint; }
		}

		/// <summary>
		/// The catalog item concerned, null when none.
		/// </summary>
		public CVApplicationItem CVApplicationItem
		{
			get { return cvApplicationItem; }
		}
	}
}

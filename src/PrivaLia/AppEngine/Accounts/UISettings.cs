using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using PrivaLia.AppSpec.Settings;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's desktop settings: window and panel placement, catalog, binder, sheet and layout
	/// preferences. Kept with the user on the server; every setting has a usable default.
	/// </summary>
	[Serializable]
	public class UISettings
	{
		#region Fields

		private int mainFormWidth = 1024;
		private int mainFormHeight = 768;
		private FormWindowState mainFormWindowState = FormWindowState.Normal;

		private bool showMenubar = true;
		private bool showToolbar = true;
		private bool showStatusbar = true;
		private bool showDockingMenu = true;
		private bool showDockingManagerHelp = true;
		private bool showConnectedStateIndicator = true;
		private bool showDataContextPanel;
		private bool showTechnicalHelpPanel;
		private bool showDiagnosticsPanel;
		private bool moveableAppCatalog = true;
		private bool moveableHelpPanel = true;

		private string catalogName = string.Empty;
		private int appCatalogWidth = 250;
		private DockingStyle appCatalogAnchorStyle = DockingStyle.Left;
		private bool appCatalogAutoHide = true;
		private bool appCatalogAutoHideState;
		private bool useLargeAppCatalogIcons;
		private bool singleCatalogGroupOpen;
		private bool simplifiedCatalogMode;
		private bool showBinderNamesInCatalog = true;
		private bool showAllApplicationItems = true;
		private bool showAppConfigCatalog = true;
		private bool doubleClickApplicationItems;
		private bool clearTablesOnSearch;

		private int helpPanelSize = 250;
		private DockingStyle helpPanelAnchorStyle = DockingStyle.Right;
		private bool helpPanelAutoHide = true;
		private bool helpPanelAutoHideState;

		private WindowManagementMode binderManagementMode = WindowManagementMode.SingleView;
		private WindowManagementMode navigationManagementMode = WindowManagementMode.SingleView;
		private SheetTabAlignment sheetTabAlignment = SheetTabAlignment.Left;
		private LayoutState layoutState = LayoutState.Global;
		private ApplicationErrorAction errorAction = ApplicationErrorAction.DisplayMessage;
		private int autoSuggestDelay = 500;
		private bool globalDataContextDebug;

		private CatalogGroupSetting favoritesCatalogGroupSetting = new CatalogGroupSetting();
		private CatalogGroupSetting navCatalogGroupSetting = new CatalogGroupSetting();
		private CatalogGroupSetting relatedNavCatalogGroupSetting = new CatalogGroupSetting();
		private CatalogGroupSetting mapCatalogGroupSetting;
		private SerializableDictionary<long, CatalogGroupSetting> catalogGroupSettingHashtable = new SerializableDictionary<long, CatalogGroupSetting>();
		private SerializableDictionary<long, BinderSetting> binderSettings = new SerializableDictionary<long, BinderSetting>();
		private SerializableDictionary<long, SheetSetting> sheetSettings = new SerializableDictionary<long, SheetSetting>();
		private List<long> favorites = new List<long>();

		private List<BinderLayoutSetting> binderLayoutSettings = new List<BinderLayoutSetting>();
		private List<BookmarkLayoutSetting> bookmarkLayoutSettings = new List<BookmarkLayoutSetting>();
		private List<NavigationLayoutSetting> navigationLayoutSettings = new List<NavigationLayoutSetting>();

		#endregion

		#region Main window

		/// <summary>
		/// The width of the main window.
		/// </summary>
		public int MainFormWidth
		{
			get { return mainFormWidth; }
			set { mainFormWidth = value; }
		}

		/// <summary>
		/// The height of the main window.
		/// </summary>
		public int MainFormHeight
		{
			get { return mainFormHeight; }
			set { mainFormHeight = value; }
		}

		/// <summary>
		/// The state of the main window.
		/// </summary>
		public FormWindowState MainFormWindowState
		{
			get { return mainFormWindowState; }
			set { mainFormWindowState = value; }
		}

		/// <summary>
		/// Whether the menu bar is shown.
		/// </summary>
		public bool ShowMenubar
		{
			get { return showMenubar; }
			set { showMenubar = value; }
		}

		/// <summary>
		/// Whether the toolbar is shown.
		/// </summary>
		public bool ShowToolbar
		{
			get { return showToolbar; }
			set { showToolbar = value; }
		}

		/// <summary>
		/// Whether the status bar is shown.
		/// </summary>
		public bool ShowStatusbar
		{
			get { return showStatusbar; }
			set { showStatusbar = value; }
		}

		/// <summary>
		/// Whether docked panels show their menu button.
		/// </summary>
		public bool ShowDockingMenu
		{
			get { return showDockingMenu; }
			set { showDockingMenu = value; }
		}

		/// <summary>
		/// Whether the docking help appears while a panel is dragged.
		/// </summary>
		public bool ShowDockingManagerHelp
		{
			get { return showDockingManagerHelp; }
			set { showDockingManagerHelp = value; }
		}

		/// <summary>
		/// Whether a change of the connection state is announced.
		/// </summary>
		public bool ShowConnectedStateIndicator
		{
			get { return showConnectedStateIndicator; }
			set { showConnectedStateIndicator = value; }
		}

		/// <summary>
		/// Whether the data context tab of the navigation panel is shown.
		/// </summary>
		public bool ShowDataContextPanel
		{
			get { return showDataContextPanel; }
			set { showDataContextPanel = value; }
		}

		/// <summary>
		/// Whether the technical help panel is shown.
		/// </summary>
		public bool ShowTechnicalHelpPanel
		{
			get { return showTechnicalHelpPanel; }
			set { showTechnicalHelpPanel = value; }
		}

		/// <summary>
		/// Whether the diagnostics panel is shown.
		/// </summary>
		public bool ShowDiagnosticsPanel
		{
			get { return showDiagnosticsPanel; }
			set { showDiagnosticsPanel = value; }
		}

		/// <summary>
		/// Whether the application catalog may be moved by dragging.
		/// </summary>
		public bool MoveableAppCatalog
		{
			get { return moveableAppCatalog; }
			set { moveableAppCatalog = value; }
		}

		/// <summary>
		/// Whether the help panel may be moved by dragging.
		/// </summary>
		public bool MoveableHelpPanel
		{
			get { return moveableHelpPanel; }
			set { moveableHelpPanel = value; }
		}

		#endregion

		#region Application catalog

		/// <summary>
		/// The title of the application catalog (empty: the default title).
		/// </summary>
		public string CatalogName
		{
			get { return catalogName; }
			set { catalogName = value; }
		}

		/// <summary>
		/// The width of the application catalog.
		/// </summary>
		public int AppCatalogWidth
		{
			get { return appCatalogWidth; }
			set { appCatalogWidth = value; }
		}

		/// <summary>
		/// Where the application catalog is docked.
		/// </summary>
		public DockingStyle AppCatalogAnchorStyle
		{
			get { return appCatalogAnchorStyle; }
			set { appCatalogAnchorStyle = value; }
		}

		/// <summary>
		/// Whether the application catalog shows its auto-hide button.
		/// </summary>
		public bool AppCatalogAutoHide
		{
			get { return appCatalogAutoHide; }
			set { appCatalogAutoHide = value; }
		}

		/// <summary>
		/// Whether the application catalog is auto-hidden.
		/// </summary>
		public bool AppCatalogAutoHideState
		{
			get { return appCatalogAutoHideState; }
			set { appCatalogAutoHideState = value; }
		}

		/// <summary>
		/// Whether the catalog shows large icons.
		/// </summary>
		public bool UseLargeAppCatalogIcons
		{
			get { return useLargeAppCatalogIcons; }
			set { useLargeAppCatalogIcons = value; }
		}

		/// <summary>
		/// Whether opening a catalog group closes the others.
		/// </summary>
		public bool SingleCatalogGroupOpen
		{
			get { return singleCatalogGroupOpen; }
			set { singleCatalogGroupOpen = value; }
		}

		/// <summary>
		/// Whether the catalog leaves out navigation, bookmarks and reports.
		/// </summary>
		public bool SimplifiedCatalogMode
		{
			get { return simplifiedCatalogMode; }
			set { simplifiedCatalogMode = value; }
		}

		/// <summary>
		/// Whether the catalog shows binder names above their sheets.
		/// </summary>
		public bool ShowBinderNamesInCatalog
		{
			get { return showBinderNamesInCatalog; }
			set { showBinderNamesInCatalog = value; }
		}

		/// <summary>
		/// Whether the catalog shows every catalog group of the application, or only those kept in the user's settings.
		/// </summary>
		public bool ShowAllApplicationItems
		{
			get { return showAllApplicationItems; }
			set { showAllApplicationItems = value; }
		}

		/// <summary>
		/// Whether the configuration group is shown in the catalog.
		/// </summary>
		public bool ShowAppConfigCatalog
		{
			get { return showAppConfigCatalog; }
			set { showAppConfigCatalog = value; }
		}

		/// <summary>
		/// Whether catalog items open on double-click instead of a single click.
		/// </summary>
		public bool DoubleClickApplicationItems
		{
			get { return doubleClickApplicationItems; }
			set { doubleClickApplicationItems = value; }
		}

		/// <summary>
		/// Whether a search empties the data shown before it fills its results.
		/// </summary>
		public bool ClearTablesOnSearch
		{
			get { return clearTablesOnSearch; }
			set { clearTablesOnSearch = value; }
		}

		/// <summary>
		/// The settings of the Favorites group.
		/// </summary>
		public CatalogGroupSetting FavoritesCatalogGroupSetting
		{
			get { return favoritesCatalogGroupSetting; }
			set { favoritesCatalogGroupSetting = value; }
		}

		/// <summary>
		/// The settings of the navigation groups (all navigation, searches, bookmarks).
		/// </summary>
		public CatalogGroupSetting NavCatalogGroupSetting
		{
			get { return navCatalogGroupSetting; }
			set { navCatalogGroupSetting = value; }
		}

		/// <summary>
		/// The settings of the related navigation group.
		/// </summary>
		public CatalogGroupSetting RelatedNavCatalogGroupSetting
		{
			get { return relatedNavCatalogGroupSetting; }
			set { relatedNavCatalogGroupSetting = value; }
		}

		/// <summary>
		/// The settings of the Maps group (null until the group is first shown).
		/// </summary>
		public CatalogGroupSetting MapCatalogGroupSetting
		{
			get { return mapCatalogGroupSetting; }
			set { mapCatalogGroupSetting = value; }
		}

		/// <summary>
		/// The settings of the application's catalog groups by record id.
		/// </summary>
		public SerializableDictionary<long, CatalogGroupSetting> CatalogGroupSettingHashtable
		{
			get { return catalogGroupSettingHashtable; }
			set { catalogGroupSettingHashtable = value ?? new SerializableDictionary<long, CatalogGroupSetting>(); }
		}

		/// <summary>
		/// The settings of the binders by record id.
		/// </summary>
		public SerializableDictionary<long, BinderSetting> BinderSettings
		{
			get { return binderSettings; }
			set { binderSettings = value ?? new SerializableDictionary<long, BinderSetting>(); }
		}

		/// <summary>
		/// The settings of the sheets by record id.
		/// </summary>
		public SerializableDictionary<long, SheetSetting> SheetSettings
		{
			get { return sheetSettings; }
			set { sheetSettings = value ?? new SerializableDictionary<long, SheetSetting>(); }
		}

		/// <summary>
		/// The record ids of the user's favourite items.
		/// </summary>
		public List<long> Favorites
		{
			get { return favorites; }
			set { favorites = value ?? new List<long>(); }
		}

		#endregion

		#region Help panels

		/// <summary>
		/// The width of the help panels.
		/// </summary>
		public int HelpPanelSize
		{
			get { return helpPanelSize; }
			set { helpPanelSize = value; }
		}

		/// <summary>
		/// Where the help panels are docked.
		/// </summary>
		public DockingStyle HelpPanelAnchorStyle
		{
			get { return helpPanelAnchorStyle; }
			set { helpPanelAnchorStyle = value; }
		}

		/// <summary>
		/// Whether the help panel shows its auto-hide button.
		/// </summary>
		public bool HelpPanelAutoHide
		{
			get { return helpPanelAutoHide; }
			set { helpPanelAutoHide = value; }
		}

		/// <summary>
		/// Whether the help panel is auto-hidden.
		/// </summary>
		public bool HelpPanelAutoHideState
		{
			get { return helpPanelAutoHideState; }
			set { helpPanelAutoHideState = value; }
		}

		#endregion

		#region Binders, navigation and layout

		/// <summary>
		/// How binder windows are managed.
		/// </summary>
		public WindowManagementMode BinderManagementMode
		{
			get { return binderManagementMode; }
			set { binderManagementMode = value; }
		}

		/// <summary>
		/// How navigation windows are managed.
		/// </summary>
		public WindowManagementMode NavigationManagementMode
		{
			get { return navigationManagementMode; }
			set { navigationManagementMode = value; }
		}

		/// <summary>
		/// Where sheet tabs are aligned.
		/// </summary>
		public SheetTabAlignment SheetTabAlignment
		{
			get { return sheetTabAlignment; }
			set { sheetTabAlignment = value; }
		}

		/// <summary>
		/// How the layout is saved and restored.
		/// </summary>
		public LayoutState LayoutState
		{
			get { return layoutState; }
			set { layoutState = value; }
		}

		/// <summary>
		/// The binders open when the layout was saved.
		/// </summary>
		public List<BinderLayoutSetting> BinderLayoutSettings
		{
			get { return binderLayoutSettings; }
			set { binderLayoutSettings = value ?? new List<BinderLayoutSetting>(); }
		}

		/// <summary>
		/// The bookmarks open when the layout was saved.
		/// </summary>
		public List<BookmarkLayoutSetting> BookmarkLayoutSettings
		{
			get { return bookmarkLayoutSettings; }
			set { bookmarkLayoutSettings = value ?? new List<BookmarkLayoutSetting>(); }
		}

		/// <summary>
		/// The navigation items open when the layout was saved.
		/// </summary>
		public List<NavigationLayoutSetting> NavigationLayoutSettings
		{
			get { return navigationLayoutSettings; }
			set { navigationLayoutSettings = value ?? new List<NavigationLayoutSetting>(); }
		}

		#endregion

		#region Other

		/// <summary>
		/// What happens when an error is reported to the user.
		/// </summary>
		public ApplicationErrorAction ErrorAction
		{
			get { return errorAction; }
			set { errorAction = value; }
		}

		/// <summary>
		/// How long (milliseconds) typing pauses before suggestions appear.
		/// </summary>
		public int AutoSuggestDelay
		{
			get { return autoSuggestDelay; }
			set { autoSuggestDelay = value; }
		}

		/// <summary>
		/// Whether expression debugging stops on every data context.
		/// </summary>
		public bool GlobalDataContextDebug
		{
			get { return globalDataContextDebug; }
			set { globalDataContextDebug = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// True when the item with the given record id is one of the user's favourites.
		/// </summary>
		public bool IsAppItemFavorite(long recordId)
		{
			return favorites.Contains(recordId);
		}

		/// <summary>
		/// Adds the item with the given record id to the user's favourites (once).
		/// </summary>
		public void AddAppObjectToFavorites(long recordId)
		{
			if (!favorites.Contains(recordId))
				favorites.Add(recordId);
		}

		/// <summary>
		/// How the items of a catalog group are sorted.
		/// </summary>
		public SortStyle GetCatalogGroupSettingSortStyle(long recordId, CatalogGroupType catalogGroupType)
		{
			return GetCatalogGroupSetting(recordId, catalogGroupType).SortStyle;
		}

		/// <summary>
		/// The recorded position of a catalog group in the catalog (-1: not placed by the user).
		/// </summary>
		public int GetCatalogGroupSettingIndex(long recordId, CatalogGroupType catalogGroupType)
		{
			return GetCatalogGroupSetting(recordId, catalogGroupType).Index;
		}

		/// <summary>
		/// Records how the items of a catalog group are sorted.
		/// </summary>
		public void SetCatalogGroupSettingSortStyle(long recordId, CatalogGroupType catalogGroupType, SortStyle sortStyle)
		{
			GetCatalogGroupSetting(recordId, catalogGroupType).SortStyle = sortStyle;
		}

		/// <summary>
		/// Records the position of a catalog group in the catalog.
		/// </summary>
		public void SetCatalogGroupSettingIndex(long recordId, CatalogGroupType catalogGroupType, int index)
		{
			GetCatalogGroupSetting(recordId, catalogGroupType).Index = index;
		}

		/// <summary>
		/// The setting of a binder, or null when the binder has none.
		/// </summary>
		public BinderSetting GetBinderSetting(long recordId)
		{
			BinderSetting binderSetting;
			return binderSettings.TryGetValue(recordId, out binderSetting) ? binderSetting : null;
		}

		/// <summary>
		/// Creates the setting of a binder unless it has one: its sheets, its start mode and, as the
		/// sheet to start on, the position of the suggested sheet among them. True when created.
		/// </summary>
		public bool CreateBinderSetting(long recordId, string name, IEnumerable sheetClassNames, BinderStartMode startMode, string suggestedSheetName)
		{
			if (binderSettings.ContainsKey(recordId))
				return false;

			BinderSetting binderSetting = new BinderSetting();
			binderSetting.RecordId = recordId;
			binderSetting.Name = name;
			binderSetting.StartMode = startMode;
			if (sheetClassNames != null)
			{
				foreach (object sheetClassName in sheetClassNames)
				{
					if (sheetClassName != null)
						binderSetting.SheetClassNames.Add(sheetClassName.ToString());
				}
			}

			int suggestedIndex = -1;
			if (!string.IsNullOrEmpty(suggestedSheetName))
			{
				suggestedIndex = binderSetting.SheetClassNames.FindIndex(
					className => string.Equals(className, suggestedSheetName, StringComparison.OrdinalIgnoreCase));
			}
			binderSetting.LastActiveSheet = suggestedIndex >= 0 ? suggestedIndex : 0;

			binderSettings[recordId] = binderSetting;
			return true;
		}

		/// <summary>
		/// Which sheet a binder starts on (DefaultSheet when the binder has no setting).
		/// </summary>
		public BinderStartMode GetBinderStartMode(long recordId)
		{
			BinderSetting binderSetting = GetBinderSetting(recordId);
			return binderSetting != null ? binderSetting.StartMode : BinderStartMode.DefaultSheet;
		}

		/// <summary>
		/// The index of the sheet a binder starts on (0 when the binder has no setting).
		/// </summary>
		public int GetLastActiveSheet(long recordId)
		{
			BinderSetting binderSetting = GetBinderSetting(recordId);
			return binderSetting != null ? binderSetting.LastActiveSheet : 0;
		}

		/// <summary>
		/// Records the index of the sheet that was active when a binder closed.
		/// </summary>
		public void SetLastActiveSheet(long recordId, int sheetIndex)
		{
			BinderSetting binderSetting = GetBinderSetting(recordId);
			if (binderSetting != null)
				binderSetting.LastActiveSheet = sheetIndex;
		}

		/// <summary>
		/// How a binder's items are sorted in the catalog.
		/// </summary>
		public SortStyle GetBinderSettingSortStyle(long recordId)
		{
			BinderSetting binderSetting = GetBinderSetting(recordId);
			return binderSetting != null ? binderSetting.SortStyle : SortStyle.AlphaStraightASC;
		}

		/// <summary>
		/// The setting of a sheet, or null when the sheet has none.
		/// </summary>
		public SheetSetting GetSheetSetting(long recordId)
		{
			SheetSetting sheetSetting;
			return sheetSettings.TryGetValue(recordId, out sheetSetting) ? sheetSetting : null;
		}

		/// <summary>
		/// Counts one more run of the named search from the sheet.
		/// </summary>
		public void IncrementSearchUseForSheet(long sheetRecordId, string searchName)
		{
			SheetSetting sheetSetting = GetSheetSetting(sheetRecordId);
			if (sheetSetting == null)
			{
				sheetSetting = new SheetSetting();
				sheetSetting.RecordId = sheetRecordId;
				sheetSettings[sheetRecordId] = sheetSetting;
			}

			SearchSetting searchSetting = sheetSetting.GetSearchSetting(searchName);
			if (searchSetting == null)
			{
				searchSetting = new SearchSetting();
				searchSetting.Name = searchName;
				sheetSetting.SearchSettings.Add(searchSetting);
			}
			searchSetting.TimesInvoked++;
		}

		/// <summary>
		/// The setting of a catalog group: the fixed groups have their own settings, the application's
		/// groups are kept by record id (created when missing).
		/// </summary>
		private CatalogGroupSetting GetCatalogGroupSetting(long recordId, CatalogGroupType catalogGroupType)
		{
			switch (catalogGroupType)
			{
				case CatalogGroupType.Favorites:
					return favoritesCatalogGroupSetting ?? (favoritesCatalogGroupSetting = new CatalogGroupSetting());
				case CatalogGroupType.Related:
					return relatedNavCatalogGroupSetting ?? (relatedNavCatalogGroupSetting = new CatalogGroupSetting());
				case CatalogGroupType.AllNavigation:
				case CatalogGroupType.AllSearches:
				case CatalogGroupType.AllBookmarks:
					return navCatalogGroupSetting ?? (navCatalogGroupSetting = new CatalogGroupSetting());
				case CatalogGroupType.Map:
					return mapCatalogGroupSetting ?? (mapCatalogGroupSetting = new CatalogGroupSetting());
			}

			CatalogGroupSetting setting;
			if (!catalogGroupSettingHashtable.TryGetValue(recordId, out setting) || setting == null)
			{
				setting = new CatalogGroupSetting();
				catalogGroupSettingHashtable[recordId] = setting;
			}
			return setting;
		}

		#endregion
	}
}

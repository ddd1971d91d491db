using PrivaLia.Application;
using PrivaLia.Application.Navigation;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the user's preferences: the UI settings, favourites, bookmarks, layouts and the
	/// option actions of the Options dialog and the catalog menu. Views learn of changes through
	/// UpdateUISettingsEvent (window settings) and UpdateAppCatalogUISettingsEvent (catalog settings).
	/// </summary>
	public abstract class UserPrefsController : BaseController
	{
		private BaseAction showSimplifiedCatalogModeAction;
		private BaseAction changeDoubleClickOpenBinderAction;
		private BaseAction showBinderNameInCatalogAction;
		private BaseAction showTechnicalHelpPanelAction;
		private BaseAction showDockingManagerHelpAction;
		private BaseAction toggleDisplayConnectedAction;
		private BaseAction toggleConnectedAction;
		private BaseAction changeSheetTabAlignmentAction;
		private BaseAction changeBinderManagementModeAction;
		private BaseAction changeNavigationManagementModeAction;
		private ChangeLayoutStateAction changeLayoutStateAction;
		private BaseAction saveLayoutStateAction;
		private BaseAction toggleSlowSimulationModeAction;
		private BaseAction changeApplicationErrorAction;
		private BaseAction showAppConfigCatalogAction;
		private BaseAction enableAutoCommitAction;
		private BaseAction clearTablesOnSearchAction;
		private BaseAction changeAutoSuggestDelayAction;
		private BaseAction changePasswordAction;
		private BaseAction showDataContextPanelAction;
		private BaseAction addToFavoritesAction;
		private BaseAction setAppCatalogIconSizeAction;
		private BaseAction changeAppCatalogDockingAction;
		private BaseAction changeAppCatalogGroupColorAction;
		private BaseAction changeAppCatalogGroupViewColorAction;
		private BaseAction sortCatalogAscendingAction;
		private BaseAction sortCatalogDescendingAction;

		/// <summary>
		/// Raised when a window setting changes (panels, layout, auto-commit...).
		/// </summary>
		public event UpdateUISettingsEventHandler UpdateUISettingsEvent;

		/// <summary>
		/// Raised when a setting of the application catalog changes (favourites, icons, order...).
		/// </summary>
		public event UpdateUISettingsEventHandler UpdateAppCatalogUISettingsEvent;

		#region State

		/// <summary>
		/// The catalog group the user works on.
		/// </summary>
		public CVCatalogGroup CurrentCatalogGroup { get; set; }

		/// <summary>
		/// The user's auto-commit settings.
		/// </summary>
		public AutoCommitSettings AutoCommitSettings
		{
			get { return CVEngine.Instance.CurrentUser.UserSettings.AutoCommitSettings; }
		}

		/// <summary>
		/// Whether the bookmark is one of the user's favourites.
		/// </summary>
		public bool IsAppItemFavorite(CVSnapshot snapshot)
		{
			return snapshot != null && snapshot.SnapshotSetting != null && snapshot.SnapshotSetting.IsFavorite;
		}

		#endregion

		#region Actions

		/// <summary>Shows the catalog flat (simplified) or nested.</summary>
		public BaseAction ShowSimplifiedCatalogModeAction { get { return showSimplifiedCatalogModeAction; } }

		/// <summary>Whether a double click (rather than a click) opens a catalog item.</summary>
		public BaseAction ChangeDoubleClickOpenBinderAction { get { return changeDoubleClickOpenBinderAction; } }

		/// <summary>Shows binder nodes in the catalog.</summary>
		public BaseAction ShowBinderNameInCatalogAction { get { return showBinderNameInCatalogAction; } }

		/// <summary>Shows the technical help panel.</summary>
		public BaseAction ShowTechnicalHelpPanelAction { get { return showTechnicalHelpPanelAction; } }

		/// <summary>Shows the docking help while a panel is dragged.</summary>
		public BaseAction ShowDockingManagerHelpAction { get { return showDockingManagerHelpAction; } }

		/// <summary>Shows the connection state notice.</summary>
		public BaseAction ToggleDisplayConnectedAction { get { return toggleDisplayConnectedAction; } }

		/// <summary>Works connected or offline; checked while connected.</summary>
		public BaseAction ToggleConnectedAction { get { return toggleConnectedAction; } }

		/// <summary>Chooses the alignment of the sheet tabs (invoked with the chosen index).</summary>
		public BaseAction ChangeSheetTabAlignmentAction { get { return changeSheetTabAlignmentAction; } }

		/// <summary>Chooses how binders are opened (invoked with the chosen index).</summary>
		public BaseAction ChangeBinderManagementModeAction { get { return changeBinderManagementModeAction; } }

		/// <summary>Chooses how navigation items are opened (invoked with the chosen index).</summary>
		public BaseAction ChangeNavigationManagementModeAction { get { return changeNavigationManagementModeAction; } }

		/// <summary>Chooses the layout state (invoked with the chosen LayoutState).</summary>
		public ChangeLayoutStateAction ChangeLayoutStateAction { get { return changeLayoutStateAction; } }

		/// <summary>Saves the binder and navigation layout of the layout state.</summary>
		public BaseAction SaveLayoutStateAction { get { return saveLayoutStateAction; } }

		/// <summary>Simulates a slow connection.</summary>
		public BaseAction ToggleSlowSimulationModeAction { get { return toggleSlowSimulationModeAction; } }

		/// <summary>Chooses what happens on an application error (invoked with the chosen index).</summary>
		public BaseAction ChangeApplicationErrorAction { get { return changeApplicationErrorAction; } }

		/// <summary>Shows the "Configuration" catalog.</summary>
		public BaseAction ShowAppConfigCatalogAction { get { return showAppConfigCatalogAction; } }

		/// <summary>Commits changes automatically.</summary>
		public BaseAction EnableAutoCommitAction { get { return enableAutoCommitAction; } }

		/// <summary>Clears the tables before a search fills them.</summary>
		public BaseAction ClearTablesOnSearchAction { get { return clearTablesOnSearchAction; } }

		/// <summary>Sets the auto-suggest delay (invoked with the milliseconds as text).</summary>
		public BaseAction ChangeAutoSuggestDelayAction { get { return changeAutoSuggestDelayAction; } }

		/// <summary>Changes the user's password.</summary>
		public BaseAction ChangePasswordAction { get { return changePasswordAction; } }

		/// <summary>Shows the data context panel.</summary>
		public BaseAction ShowDataContextPanelAction { get { return showDataContextPanelAction; } }

		/// <summary>Adds the current item to the favourites.</summary>
		public BaseAction AddToFavoritesAction { get { return addToFavoritesAction; } }

		/// <summary>Uses large icons in the catalog.</summary>
		public BaseAction SetAppCatalogIconSizeAction { get { return setAppCatalogIconSizeAction; } }

		/// <summary>Docks the catalog on the other side of the window.</summary>
		public BaseAction ChangeAppCatalogDockingAction { get { return changeAppCatalogDockingAction; } }

		/// <summary>Applies the colour chosen for the current catalog group's items.</summary>
		public BaseAction ChangeAppCatalogGroupColorAction { get { return changeAppCatalogGroupColorAction; } }

		/// <summary>Applies the colour chosen for the current catalog group's view.</summary>
		public BaseAction ChangeAppCatalogGroupViewColorAction { get { return changeAppCatalogGroupViewColorAction; } }

		/// <summary>Sorts the current catalog group ascending.</summary>
		public BaseAction SortCatalogAscendingAction { get { return sortCatalogAscendingAction; } }

		/// <summary>Sorts the current catalog group descending.</summary>
		public BaseAction SortCatalogDescendingAction { get { return sortCatalogDescendingAction; } }

		#endregion

		/// <summary>
		/// Creates the option, favourite and catalog actions.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			showSimplifiedCatalogModeAction = new ControllerAction(this, ActionNameCategory.ShowSimplifiedCatalogMode, "Show simplified catalog",
				() => { UISettings.SimplifiedCatalogMode = !UISettings.SimplifiedCatalogMode; UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserResetCustomCatalogs, null); },
				HasSettings, () => HasSettings() && UISettings.SimplifiedCatalogMode);
			changeDoubleClickOpenBinderAction = new ControllerAction(this, ActionNameCategory.ChangeDoubleClickOpenBinder, "Double click opens catalog items",
				() => { UISettings.DoubleClickApplicationItems = !UISettings.DoubleClickApplicationItems; },
				HasSettings, () => HasSettings() && UISettings.DoubleClickApplicationItems);
			showBinderNameInCatalogAction = new ControllerAction(this, ActionNameCategory.ShowBinderNameInCatalog, "Show binder names in catalog",
				() => { UISettings.ShowBinderNamesInCatalog = !UISettings.ShowBinderNamesInCatalog; UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserResetCustomCatalogs, null); },
				HasSettings, () => HasSettings() && UISettings.ShowBinderNamesInCatalog);
			showTechnicalHelpPanelAction = new ControllerAction(this, ActionNameCategory.ShowTechnicalHelpPanel, "Show technical help panel",
				() => { UISettings.ShowTechnicalHelpPanel = !UISettings.ShowTechnicalHelpPanel; UpdateUIState(UISettingsEventArgs.UISettingsHint.ShowTechnicalHelpPanel); },
				HasSettings, () => HasSettings() && UISettings.ShowTechnicalHelpPanel);
			showDockingManagerHelpAction = new ControllerAction(this, ActionNameCategory.ShowDockingManagerHelp, "Show docking help",
				() => { UISettings.ShowDockingManagerHelp = !UISettings.ShowDockingManagerHelp; },
				HasSettings, () => HasSettings() && UISettings.ShowDockingManagerHelp);
			toggleDisplayConnectedAction = new ControllerAction(this, ActionNameCategory.ToggleDisplayConnected, "Show connection state",
				() => { UISettings.ShowConnectedStateIndicator = !UISettings.ShowConnectedStateIndicator; },
				HasSettings, () => HasSettings() && UISettings.ShowConnectedStateIndicator);
			toggleConnectedAction = new ControllerAction(this, ActionNameCategory.ToggleConnected, "Connected",
				ToggleConnected, null, () => CVEngine.Instance.ConnectionManager.Connected);
			changeSheetTabAlignmentAction = new ControllerAction(this, ActionNameCategory.ChangeSheetTabAlignment, "Sheet tab alignment:",
				value => { UISettings.SheetTabAlignment = (SheetTabAlignment)Convert.ToInt32(value); UpdateUIState(UISettingsEventArgs.UISettingsHint.Layout); },
				HasSettings);
			changeBinderManagementModeAction = new ControllerAction(this, ActionNameCategory.ChangeBinderManagementMode, "Binder mode:",
				value => { UISettings.BinderManagementMode = (WindowManagementMode)Convert.ToInt32(value); },
				HasSettings);
			changeNavigationManagementModeAction = new ControllerAction(this, ActionNameCategory.ChangeNavigationManagementMode, "Navigation mode:",
				value => { UISettings.NavigationManagementMode = (WindowManagementMode)Convert.ToInt32(value); },
				HasSettings);
			changeLayoutStateAction = new ChangeLayoutStateAction(this);
			saveLayoutStateAction = new ControllerAction(this, ActionNameCategory.SaveLayoutState, "Save Layout",
				() => { SaveBinderLayoutSettings(true); SaveNavigationLayoutSettings(true); },
				() => HasSettings() && UISettings.LayoutState != LayoutState.Restore);
			toggleSlowSimulationModeAction = new ControllerAction(this, ActionNameCategory.ToggleSlowSimulationMode, "Simulate slow connection",
				() => { CVEngine.Instance.ConnectionManager.SlowSimulation = !CVEngine.Instance.ConnectionManager.SlowSimulation; },
				null, () => CVEngine.Instance.ConnectionManager.SlowSimulation);
			changeApplicationErrorAction = new ControllerAction(this, ActionNameCategory.ChangeApplicationError, "On application error:",
				value => { UISettings.ErrorAction = (ApplicationErrorAction)Convert.ToInt32(value); },
				HasSettings);
			showAppConfigCatalogAction = new ControllerAction(this, ActionNameCategory.ShowAppConfigCatalog, "Show configuration catalog",
				() => { UISettings.ShowAppConfigCatalog = !UISettings.ShowAppConfigCatalog; UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserResetCustomCatalogs, null); },
				HasSettings, () => HasSettings() && UISettings.ShowAppConfigCatalog);
			enableAutoCommitAction = new ControllerAction(this, ActionNameCategory.EnableAutoCommit, "Enable auto commit",
				() => { AutoCommitSettings.EnableAutoCommit = !AutoCommitSettings.EnableAutoCommit; UpdateUIState(UISettingsEventArgs.UISettingsHint.AutoCommit); },
				null, () => CVEngine.Instance.CurrentUser != null && AutoCommitSettings.EnableAutoCommit);
			clearTablesOnSearchAction = new ControllerAction(this, ActionNameCategory.ClearTablesOnSearch, "Clear tables on search",
				() => { UISettings.ClearTablesOnSearch = !UISettings.ClearTablesOnSearch; },
				HasSettings, () => HasSettings() && UISettings.ClearTablesOnSearch);
			changeAutoSuggestDelayAction = new ControllerAction(this, ActionNameCategory.ChangeAutoSuggestDelay, "AutoSuggest Delay",
				ChangeAutoSuggestDelay, HasSettings);
			changePasswordAction = new ControllerAction(this, ActionNameCategory.ChangePassword, "Change Password...",
				ChangePassword);
			showDataContextPanelAction = new ControllerAction(this, ActionNameCategory.ShowDataContextPanel, "Data Context",
				ChangeShowDataContextPanelPref, HasSettings, () => HasSettings() && UISettings.ShowDataContextPanel);
			addToFavoritesAction = new ControllerAction(this, ActionNameCategory.AddToFavorites, "Add To Favorites",
				AddCurrentItemToFavorites, CanAddCurrentItemToFavorites);
			setAppCatalogIconSizeAction = new ControllerAction(this, ActionNameCategory.SetAppCatalogIconSize, "Large Icons",
				() => { UISettings.UseLargeAppCatalogIcons = !UISettings.UseLargeAppCatalogIcons; UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserChangedAppCatalogIcons, null); },
				HasSettings, () => HasSettings() && UISettings.UseLargeAppCatalogIcons);
			changeAppCatalogDockingAction = new ControllerAction(this, ActionNameCategory.ChangeAppCatalogDocking, "Change Dock Position",
				ChangeAppCatalogDocking, HasSettings);
			changeAppCatalogGroupColorAction = new ControllerAction(this, ActionNameCategory.ChangeAppCatalogGroupColor, "Item Color",
				() => UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserChangedAppCatalogIcons, CurrentCatalogGroup),
				() => CurrentCatalogGroup != null);
			changeAppCatalogGroupViewColorAction = new ControllerAction(this, ActionNameCategory.ChangeAppCatalogGroupViewColor, "View Color",
				() => UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserChangedAppCatalogIcons, CurrentCatalogGroup),
				() => CurrentCatalogGroup != null);
			sortCatalogAscendingAction = new ControllerAction(this, ActionNameCategory.SortCatalogAscending, "Ascending",
				() => SortCurrentCatalogGroup(true), () => CurrentCatalogGroup != null || CurrentApplicationItem is CVBinder);
			sortCatalogDescendingAction = new ControllerAction(this, ActionNameCategory.SortCatalogDescending, "Descending",
				() => SortCurrentCatalogGroup(false), () => CurrentCatalogGroup != null || CurrentApplicationItem is CVBinder);

			Actions.AddRange(new BaseAction[]
			{
				showSimplifiedCatalogModeAction, changeDoubleClickOpenBinderAction, showBinderNameInCatalogAction,
				showTechnicalHelpPanelAction, showDockingManagerHelpAction, toggleDisplayConnectedAction, toggleConnectedAction,
				changeSheetTabAlignmentAction, changeBinderManagementModeAction, changeNavigationManagementModeAction,
				changeLayoutStateAction, saveLayoutStateAction, toggleSlowSimulationModeAction, changeApplicationErrorAction,
				showAppConfigCatalogAction, enableAutoCommitAction, clearTablesOnSearchAction, changeAutoSuggestDelayAction,
				changePasswordAction, showDataContextPanelAction, addToFavoritesAction, setAppCatalogIconSizeAction,
				changeAppCatalogDockingAction, changeAppCatalogGroupColorAction, changeAppCatalogGroupViewColorAction,
				sortCatalogAscendingAction, sortCatalogDescendingAction
			});
		}

		#region Methods

		/// <summary>
		/// Tells the views that a window setting changed.
		/// </summary>
		public void UpdateUIState(UISettingsEventArgs.UISettingsHint hint)
		{
			UpdateUISettingsEventHandler handler = UpdateUISettingsEvent;
			if (handler != null)
			{
				handler(this, new UISettingsEventArgs(hint));
			}
		}

		/// <summary>
		/// Tells the views that a setting of the catalog changed, for the item concerned.
		/// </summary>
		public void UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint hint, CVApplicationItem item)
		{
			UpdateUISettingsEventHandler handler = UpdateAppCatalogUISettingsEvent;
			if (handler != null)
			{
				handler(this, new UISettingsEventArgs(hint, item));
			}
		}

		/// <summary>
		/// Keeps the bookmark in the user's bookmarks, under its name.
		/// </summary>
		public void CreateSnapshot(CVSnapshot snapshot)
		{
			CVEngine.Instance.CurrentUser.UserBookmarks.Bookmarks[snapshot.Name] = snapshot.SnapshotSetting;
		}

		/// <summary>
		/// Removes the bookmark of that name from the user's bookmarks.
		/// </summary>
		public void DeleteSnapshot(string name)
		{
			CVEngine.Instance.CurrentUser.UserBookmarks.Bookmarks.Remove(name);
		}

		/// <summary>
		/// Saves the binder layout without the user asking (an implicit save).
		/// </summary>
		public void SaveBinderLayoutSettings()
		{
			SaveBinderLayoutSettings(false);
		}

		private bool HasSettings()
		{
			return UISettings != null;
		}

		private void ToggleConnected()
		{
			// Connected goes offline; offline (or a lost server) tries to reach the server again.
			ConnectionManager connection = CVEngine.Instance.ConnectionManager;
			connection.Offline = connection.Connected;
		}

		private void ChangeAutoSuggestDelay(object value)
		{
			int delay;
			if (value != null && int.TryParse(value.ToString().Trim(), out delay) && delay >= 0)
			{
				UISettings.AutoSuggestDelay = delay;
			}
		}

		private void ChangeAppCatalogDocking()
		{
			// The catalog moves to the other side of the window.
			UISettings.AppCatalogAnchorStyle = UISettings.AppCatalogAnchorStyle == Syncfusion.Windows.Forms.Tools.DockingStyle.Right
				? Syncfusion.Windows.Forms.Tools.DockingStyle.Left
				: Syncfusion.Windows.Forms.Tools.DockingStyle.Right;
			UpdateUIState(UISettingsEventArgs.UISettingsHint.AppCatalog);
		}

		private bool CanAddCurrentItemToFavorites()
		{
			return HasSettings() && (CurrentApplicationItem is CVBinder || CurrentApplicationItem is CVNavItem || CurrentApplicationItem is CVSnapshot);
		}

		private void AddCurrentItemToFavorites()
		{
			CVApplicationItem item = CurrentApplicationItem;
			if (item is CVSnapshot)
			{
				((CVSnapshot)item).SnapshotSetting.IsFavorite = true;
				UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserAddedSnapshotToFavorites, item);
			}
			else if (item is CVDocSearch)
			{
				UISettings.AddAppObjectToFavorites(item.RecordId);
				UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserAddedSearchToFavoritesFailed, item);
			}
			else if (item is CVNavItem)
			{
				UISettings.AddAppObjectToFavorites(item.RecordId);
				UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserAddedSearchToFavorites, item);
			}
			else if (item is CVBinder)
			{
				UISettings.AddAppObjectToFavorites(item.RecordId);
				UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserAddedApplicationItemToFavorites, item);
			}
		}

		private void SortCurrentCatalogGroup(bool ascending)
		{
			// A binder's sheets or a group's items; the views then sort on UserResortedAppItems.
			SortStyle sortStyle = ascending ? SortStyle.AlphaStraightASC : SortStyle.AlphaStraightDESC;
			CVApplicationItem item = CurrentApplicationItem as CVBinder;
			if (item != null)
			{
				BinderSetting binderSetting = UISettings.GetBinderSetting(item.RecordId);
				if (binderSetting != null)
				{
					binderSetting.SortStyle = sortStyle;
				}
			}
			else
			{
				item = CurrentCatalogGroup;
				UISettings.SetCatalogGroupSettingSortStyle(CurrentCatalogGroup.RecordId, CurrentCatalogGroup.CatalogGroupType, sortStyle);
			}
			UpdateAppCatalogUIState(UISettingsEventArgs.UISettingsHint.UserResortedAppItems, item);
		}

		#endregion

		#region The program's

		/// <summary>
		/// Sets how often (minutes) the auto-commit timer commits, given as text.
		/// </summary>
		public abstract void SetAutoCommitTimerFrequency(string val);

		/// <summary>
		/// Shows or hides the data context panel.
		/// </summary>
		public abstract void ChangeShowDataContextPanelPref();

		/// <summary>
		/// Changes the user's password.
		/// </summary>
		public abstract void ChangePassword();

		/// <summary>
		/// Keeps the binder and bookmark layout in the UI settings.
		/// </summary>
		public abstract void SaveBinderLayoutSettings(bool explicitSave);

		/// <summary>
		/// Keeps the navigation layout in the UI settings.
		/// </summary>
		public abstract void SaveNavigationLayoutSettings(bool explicitSave);

		#endregion
	}
}

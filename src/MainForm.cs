/*
 * Builds and runs the client's main MDI window: a menu strip, a toolbar, a status bar and dockable
 * panels (catalog tree, navigation, task notes, help, technical help, diagnostics). The
 * constructor calls a fixed chain of Initialize methods and then restores any saved dock layout.
 * Most menu items and toolbar buttons wrap action objects taken from controllers on
 * PrivaLiaAppClient, so a click runs that controller's action. The Window, Data and Navigation
 * menus get extra items each time they open, from the active sheet and open binders; these carry a
 * WasDynamicallyInserted flag and are stripped when a menu closes. Shared state includes the saved
 * auto-hide flags that MaximizeWorkspace needs, the help-panel lock, the auto-commit timer and the
 * binder tabbed manager, which must be attached before InitializeAutoCommit runs.
 */
namespace PrivaLia.AppClient
{
	#region Imports...
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Resources;
	using System.IO;
	using System.Collections.Generic;

	using Keyoti.RapidSpell;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Windows.Forms.Tools.XPMenus;
	using Syncfusion.Runtime.Serialization;

	using PrivaLia.AppEngine.Runtime;
	using PrivaLia.AppEngine.Runtime.Proxy;
	using PrivaLia.AppUICommon;
	using PrivaLia.AppUICommon.Actions;
	using PrivaLia.AppUICommon.Actions.BinderActions;
	using PrivaLia.AppUICommon.Actions.DataActions;
	using PrivaLia.AppUICommon.Actions.NavigationActions;
	using PrivaLia.AppUICommon.Actions.UserOptionActions;
	using PrivaLia.AppUiWpf.DashboardManager;
	using PrivaLia.AppUIWinForm;
	using PrivaLia.AppUIWinForm.Navigation;
	using PrivaLia.AppClient.Instrumentation;
	using PrivaLia.AppClient.UI;
	using PrivaLia.AppClient.UI.Help;
	using PrivaLia.Security;
	using PrivaLia.Utility;
	using PrivaLia.Utility.Tracing;
	using PrivaLia.AppUICommon.Controllers;
	using PrivaLia.AppClient.Controllers;
	using PrivaLia.WinFormCore;
	using PrivaLia.AppClient.UI.DiagnosticsPanel;
	#endregion 

	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : Form, IUITestable
	{
		#region Private Members...

		/// <summary>
		/// The two values OnAutoHideAnimationStop swaps AutoHideInterval between after each
		/// animation. The constructor starts at DelayToOpen, so the interval goes 1, then 100 after
		/// the first animation stops, then back to 1.
		/// </summary>
		private const int DelayToOpen = 1;
		private const int DelayToClose = 100;
		/// <summary>
		/// Compared with the integer value of KeyEventArgs.KeyCode in OnKeyDown while Alt is held;
		/// when a bound table has focus, the match creates and invokes an AddRecordAction for that
		/// table.
		/// </summary>
		private const int AddRecordKey = 73; // i
		/// <summary>
		/// Same check as AddRecordKey, but a match invokes a DeleteRecordAction for the focused
		/// table instead.
		/// </summary>
		private const int DelRecordKey = 68; // d

		/// <summary>
		/// Container created first in InitializeComponent; dockingManager is constructed with it,
		/// so Dispose releases the docking manager through this container.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Splash shown by OnDockingManagerDragStart and hidden by OnDockingManagerDragStop, both
		/// only when ShowDockingManagerHelp is on. It is created in the constructor after
		/// LoadDockState.
		/// </summary>
		private readonly DockingManagerHelp dockingHelp;

		#region IDockable instantiations
		/// <summary>
		/// Each of these panels is created by its own Initialize method and registered with
		/// dockingManager before LoadDockState runs; the Is*Visible properties report false while a
		/// panel is still null.
		/// </summary>
		private UI.AppClientCatalogUI.AppClientTreeView appTreeView;
		private DynamicHelpPanel helpPanel;
		private TechnicalHelpPanel technicalHelpPanel;
		private DiagnosticsPanel diagnosticsPanel;
		#endregion

		#region Status Bar instantiations
		/// <summary>
		/// Created and added to Controls by InitializeStatusBar; the data-engine progress handlers
		/// write indicator text here and DisplayConnectionNotification sets its connection status.
		/// </summary>
		private UI.StatusBarCV statusBar;
		#endregion

		#region Instantiation of NavPanel and Dock Components...
		/// <summary>
		/// Hosted inside navForm with DockStyle.Fill and shown or hidden only through
		/// dockingManager; LoadDockState always leaves it hidden at startup.
		/// </summary>
		private NavPanel navPanel;
		private TaskNotesPanel taskNotesPanel;

		/// <summary>
		/// Sizable tool window (600 x 400, minimum 200 x 100, no control box) that
		/// InitializeNavPanel makes the first parent of navPanel.
		/// </summary>
		private Form navForm;
		#endregion

		#region CommandBars and Docking Manager Instantiations
		/// <summary>
		/// Created in InitializeComponent. Every Initialize*Panel method registers its panel here,
		/// so it must exist before any of them runs.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DockingManager dockingManager;
		#endregion

		// System Menu and Toolbar Items
		private System.Windows.Forms.MenuStrip mainMenu;

		// Main Form ToolBar		
		private AppToolStripActionButton printButton;
		/// <summary>
		/// Toolbar buttons each wrap one controller action. InitializeToolStrip adds them in this
		/// order with default left alignment, while buttons from app components are right-aligned.
		/// </summary>
		private AppToolStripActionButton toggleNavPanelButton;
		private AppToolStripActionButton toggleHelpPanelButton;
		private AppToolStripActionButton toggleAppCatalogButton;
		private AppToolStripActionButton bookmarkButton;
		private AppToolStripActionButton updateDllsButton;
		private AppToolStripActionButton forceUpdateDllsButton;

		// MENU COMMANDS

		// File ToolBar Menu
		private ParentToolStripMenuItemCV fileParentBarItem;

		#region Commands for File ToolBar
		/// <summary>
		/// Print submenu and its entries, assigned in InitializeFileMenuItems and
		/// InitializePrintMenuItems and shown under File.
		/// </summary>
		private ParentToolStripMenuItemCV filePrintParentMenuItem;
		private ToolStripMenuItemCV printPreviewMenuItem;
		private ToolStripMenuItemCV printPreviewBlankMenuItem;
		private ToolStripMenuItemCV printAllMenuItem;
		private ToolStripMenuItemCV printBlankMenuItem;
		private ToolStripMenuItemCV printBlankAllMenuItem;
		private ToolStripMenuItemCV printSetupMenuItem;
		private ToolStripMenuItemCV pageSetupMenuItem;
		private ToolStripMenuItemCV resetPageSettingsMenuItem;
		private ToolStripMenuItemCV exitBarItem;
		private ToolStripMenuItemCV closeBinderBarItem;
		private ToolStripMenuItemCV closeAllBindersBarItem;
		private ToolStripMenuItemCV closeAllButCurrentBarItem;
		#endregion

		// Edit ToolBar Menu
		private ParentToolStripMenuItemCV editParentBarItem;		
		#region Commands for Edit ToolBar
		/// <summary>
		/// Assigned in InitializeToolsMenuItems and shown under Tools, except
		/// dashboardBinderBarItem, which InitializeViewMenuItems builds for the View menu.
		/// </summary>
		private ToolStripMenuItemCV optionsBarItem;
		private ToolStripMenuItemCV sysConfigBarItem;
		private ToolStripMenuItemCV dashboardBinderBarItem;
		private ToolStripMenuItemCV changePasswordBarItem;
		private ToolStripMenuItemCV serverTasksItem;
		private ToolStripMenuItemCV dashboardManagerItem;
		/// <summary>
		/// Cut, copy and paste text items for the Edit menu; the record items below belong to the
		/// Data menu.
		/// </summary>
		private ToolStripMenuItemCV copyTextMenuItem;
		private ToolStripMenuItemCV cutTextMenuItem;
		private ToolStripMenuItemCV pasteTextMenuItem;		
		private ToolStripMenuItemCV copyRecordMenuItem;
		private ToolStripMenuItemCV copyRecordChildrenMenuItem;
		private ToolStripMenuItemCV pasteRecordsMenuItem;
		/// <summary>
		/// Filled on every Data drop-down opening with copy-to-list entries for the focused table;
		/// it is hidden and disabled when that pass adds nothing.
		/// </summary>
		private ParentToolStripMenuItemCV copyToListParentItem;
		private ToolStripMenuItemCV duplicateRecordMenuItem;
		private ToolStripMenuItemCV cutRecordMenuItem;
		/// <summary>
		/// Both start empty and receive the active sheet's AddRecordsMenuList and
		/// DeleteRecordsMenuList when the Data menu opens; they are disabled when those lists are
		/// empty.
		/// </summary>
		private ParentToolStripMenuItemCV addRecordsParentItem;
		private ParentToolStripMenuItemCV deleteRecordsParentItem;
		
		#endregion

		// View ToolBar Menu
		private ParentToolStripMenuItemCV viewParentBarItem;

		#region Commands for View Toolbar
		/// <summary>
		/// View menu toggles for the data context and pending data tabs, plus the navigation UI
		/// item.
		/// </summary>
		private ToolStripMenuItemCV showDataContextMenuItem;
		private ToolStripMenuItemCV showPendingDataMenuItem;
		private ToolStripMenuItemCV navigationBarItem;
		#endregion

		// Nav ToolBar Menu
		private ParentToolStripMenuItemCV navParentBarItem;

		#region Commands for Nav ToolBar
		/// <summary>
		/// The panel toggles are built in InitializeViewMenuItems and shown under View; only
		/// bookmarkBarItem and addToShortcutsBarItem go into the Navigation menu.
		/// </summary>
		private ToolStripMenuItemCV toggleNavPanelMenuItem;
		private ToolStripMenuItemCV toggleHelpPanelMenuItem;
		private ToolStripMenuItemCV toggleDiagnosticsPanelMenuItem;
		private ToolStripMenuItemCV toggleAppCatalogMenuItem;
		private ToolStripMenuItemCV bookmarkBarItem;
		private ToolStripMenuItemCV addToShortcutsBarItem;

		#endregion

		// Tools ToolBar Menu
		private ParentToolStripMenuItemCV toolsParentBarItem;

		#region Commands for Tools Toolbar
		
		#endregion
		/// <summary>
		/// Data and Window menus get dynamic items on DropDownOpening; Window items are inserted at
		/// the top, above the maximize item.
		/// </summary>
		private ParentToolStripMenuItemCV dataParentBarItem;
		private ParentToolStripMenuItemCV windowParentBarItem;
		private ToolStripMenuItemCV maximizeWorkspaceMenuItem;

		// Help Menu
		private ParentToolStripMenuItemCV helpParentBarItem;

		#region Commands for Help Menu
		/// <summary>
		/// Help menu entries, each wrapping an action on the main form controller.
		/// </summary>
		private ToolStripMenuItemCV helpHomePageBarItem;
		private ToolStripMenuItemCV helpPrivaLiaBarItem;
		private ToolStripMenuItemCV privaLiaWebSiteBarItem;
		private ToolStripMenuItemCV privaLiaSupportSiteBarItem;
		private ToolStripMenuItemCV privaLiaTestConnectionPerformance;
		private ToolStripMenuItemCV aboutPrivaLiaBarItem;
		#endregion

		/// <summary>
		/// Created last in InitializeMenuItems, after the top-level menus are in mainMenu, with
		/// this form passed in.
		/// </summary>
		private SheetMenu sheetMenu;

        private delegate void RefreshDelegate();

		/// <summary>
		/// Flipped at the end of every MaximizeWorkspace call; it decides whether the next call
		/// maximizes or restores.
		/// </summary>
		private bool isWorkspaceMaximized;
		/// <summary>
		/// Snapshots of each panel's auto-hide mode, taken just before maximizing. On restore, only
		/// panels whose flag is false are pinned again; a help panel that was already auto-hidden
		/// stays auto-hidden.
		/// </summary>
		private bool isNavPanelMinimized;
		private bool isHelpPanelMinimized;
		private bool isTechHelpPanelMinimized;
		private bool isCatalogMinimized;
		private bool isDiagnosticsPanelMinimized;

		/// <summary>
		/// Set only by AttachBinderTabbedManager and null until then. InitializeAutoCommit
		/// unsubscribes from it without a null check, so it must be attached first.
		/// </summary>
		private AppClientBinderTabbedManager binderTabbedManager;

		/// <summary>
		/// Backing delegate for ApplicationItemStatusEvent; SetCurrentBinder raises it with
		/// BinderOpened for every non-null binder.
		/// </summary>
		private ApplicationItemStatusEventHandler onApplicationItemStatusEvent;
		public event ApplicationItemStatusEventHandler ApplicationItemStatusEvent
		{
			add { this.onApplicationItemStatusEvent += value; }
			remove { this.onApplicationItemStatusEvent -= value; }
		}

		/// <summary>
		/// Private event with at most one subscriber, the nav panel's data context tab handler.
		/// ToggleDataContextPanel adds or removes it; SetCurrentSheet and ToggleDataContextPanel
		/// raise it with the UpdateDataContext hint.
		/// </summary>
		private AppUICommon.EventArgs.UpdateUISettingsEventHandler onUpdateDataContextPanelEvent;
		private event AppUICommon.EventArgs.UpdateUISettingsEventHandler updateDataContextPanelEvent
		{
			add { onUpdateDataContextPanelEvent += value; }
			remove { onUpdateDataContextPanelEvent -= value; }
		}

		/// <summary>
		/// Set in InitEventListeners to the data controller's OnCommitData. InitializeAutoCommit
		/// hands it to the timer and subscribes it to both auto-commit sources.
		/// </summary>
		private AutoCommitEventHandler autoCommitHandler;
		/// <summary>
		/// Rebuilt by InitializeAutoCommit whenever the timer settings allow it; stopped there and
		/// disposed in Dispose.
		/// </summary>
		private AutoCommitTimer autoCommitTimer;

		/// <summary>
		/// Backing delegate for UIActivityCompletedEvent, raised by OnUIActivityCompleted with this
		/// form as sender.
		/// </summary>
		private UIActivityCompletedHandler onUIActivityCompleted;
		public event UIActivityCompletedHandler UIActivityCompletedEvent
		{
			add { this.onUIActivityCompleted += value; }
			remove { this.onUIActivityCompleted -= value; }
		}

		/// <summary>
		/// Popup built in the constructor around the toggle-display-connected action with
		/// TimerInterval 8000; DisplayConnectionNotification shows it only when the connected-state
		/// indicator setting is on.
		/// </summary>
		private readonly UI.AppClientNotification connectionNotification;

		private bool useToolTips = true;
		/// <summary>
		/// When true, OnUpdateHelp ignores help updates and the panel captions show the locked
		/// label; only ToggleLockHelpPanels changes it.
		/// </summary>
		private bool helpPanelLocked;

		// Panels for ActionBar
		private List<AppComponents> allAppComponents;
		#endregion 

		#region Startup / Initialization Data...
		/// <summary>
		/// Startup target read by OpenStartupSheet on load. Nothing opens unless both InitialBinder
		/// and InitialSheet are non-empty; the three context values are passed through as they are,
		/// null included.
		/// </summary>
		public string InitialBinder { get; set; }
		public string InitialSheet { get; set; }
		public string InitialContextTable { get; set; }
		public string InitialContextField { get; set; }
		public string InitialContextFieldValue { get; set; }
		#endregion

		#region Public Properties...

		public SheetMenu SheetMenu
		{
			get { return this.sheetMenu; }
		}

		public UI.StatusBarCV StatusBar
		{
			get { return this.statusBar; }
		}

		/// <summary>
		/// Gets the app client main form controller.
		/// </summary>
		/// <value>The app client main form controller.</value>
		public AppClientMainFormController AppClientMainFormController
		{
			// Each controller property reads a static on PrivaLiaAppClient on every access; the
			// form keeps no copy, so it always sees the current instance.
			get { return PrivaLiaAppClient.AppClientMainFormController; }
		}

		/// <summary>
		/// Gets the user prefs controller.
		/// </summary>
		/// <value>The user prefs controller.</value>
		public UserPrefsController UserPrefsController
		{
			get { return PrivaLiaAppClient.UserPrefsController; }
		}
		/// <summary>
		/// Gets the app client binder controller.
		/// </summary>
		/// <value>The app client binder controller.</value>
		public AppClientBinderController AppClientBinderController
		{
			get { return PrivaLiaAppClient.AppClientBinderController; }
		}

		/// <summary>
		/// Gets the app client data controller.
		/// </summary>
		/// <value>The app client data controller.</value>
		public AppClientDataController AppClientDataController
		{
			get { return PrivaLiaAppClient.AppClientDataController; }
		}

		public NavPanel NavPanel
		{
			get { return this.navPanel; }
		}

		public DynamicHelpPanel HelpPanel
		{
			get { return this.helpPanel; }
		}
		
		public TechnicalHelpPanel TechnicalHelpPanel
		{
			get { return this.technicalHelpPanel; }
		}

		public DiagnosticsPanel DiagnosticsPanel
		{
			get { return this.diagnosticsPanel; }
		}

		public UI.AppClientCatalogUI.AppClientTreeView AppTreeView
		{
			get { return this.appTreeView; }
		}

		public bool IsWorkspaceMaximized
		{
			get { return this.isWorkspaceMaximized; }
		}

		/// <summary>
		/// Reads navPanel directly, so it may only be used after the constructor has created the
		/// panel.
		/// </summary>
		public bool IsPendingDataTabVisible
		{
			get { return navPanel.IsPendingDataTabVisible;  }
		}

		public bool IsNavPanelVisible
		{
			get
			{
				// A null panel counts as not visible, so callers may ask before the panel exists.
				if(navPanel == null)
				{
					return false;
				}
				return navPanel.Visible;
			}
		}

		public bool IsHelpPanelVisible
		{
			get
			{
				if(helpPanel == null)
				{
					return false;
				}
				return helpPanel.Visible;
			}
		}

		public bool IsAppCatalogVisible
		{
			get
			{
				if(appTreeView == null)
				{
					return false;
				}
				return appTreeView.Visible;
			}
		}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this is true when the help panel is pinned and
		/// visible, or when the technical help panel is pinned and visible. An auto-hidden panel
		/// does not count even if it is showing.
		/// </summary>
		public bool EitherHelpPanelVisible
		{
			get
			{
				return (!dockingManager.GetAutoHideMode(helpPanel) && helpPanel.Visible 
					|| !dockingManager.GetAutoHideMode(this.technicalHelpPanel) && this.technicalHelpPanel.Visible);
			}
		}
		#endregion

		private AppToolStrip mainFormToolStrip = new AppToolStrip();

		#region Constructor / Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MainForm"/> class.
		/// </summary>
		public MainForm()
		{
			// Creates dockingManager, mainMenu and mainFormToolStrip; every later step adds to
			// them, so this must come first.
			this.InitializeComponent();

			// Needs mainMenu from InitializeComponent; it also creates sheetMenu.
			this.InitializeMenuItems();
			this.InitializeToolStrip();
			// Runs after InitializeToolStrip so the right-aligned component buttons are added
			// after the fixed left-hand buttons.
			this.InitializeAppComponents(); // Initialze Action bar Buttons
			this.InitializeStatusBar();
			this.InitializeGroupBar();
			// Panels are built before InitEventListeners and LoadDockState, which both use them.
			this.InitializeNavPanel();
			this.InitializeTaskNotesPanel();
			this.InitializeHelpPanel();
			this.InitializeTechnicalHelpPanel();
			this.InitializeDiagnosticsPanel();
			// Hooks controller, data engine, keyboard, docking and connection events; it also sets
			// autoCommitHandler, which InitializeAutoCommit relies on later.
			this.InitEventListeners();
			// Must follow all panel creation because it either restores a saved layout or applies
			// default docking to every panel, and then resets panel visibility.
			this.LoadDockState();
			this.SetUserVisibilityPrefOfBarsInMenus(PrivaLiaAppClient.UISettings);
			SetMainFormToolTips();
			DockingManager.AnimationStep = 150;
			// Starting at DelayToOpen makes the first OnAutoHideAnimationStop switch the interval
			// to DelayToClose.
			this.dockingManager.AutoHideInterval = DelayToOpen;
			// A second AutoHideAnimationStop handler, OnAutoHideAnimationStop, is added in
			// InitEventListeners, so both run after each animation.
			this.dockingManager.AutoHideAnimationStop += new AutoHideAnimationEventHandler(this.dockingManager_AutoHideAnimationStop);
			dockingHelp = new DockingManagerHelp();
			// Uses UserPrefsController, which reads the PrivaLiaAppClient static, so that
			// controller must already exist when the form is constructed.
			connectionNotification = new UI.AppClientNotification(UserPrefsController.ToggleDisplayConnectedAction);
			connectionNotification.TimerInterval = 8000;
		}
		#endregion

		#region  Public/Private auto commit methods



		/// <summary>
		/// Initializes the auto commit based on user preferences
		/// </summary>
		public void InitializeAutoCommit()
		{
			// The old timer is stopped and disposed, and both subscriptions are removed, before new
			// ones are set up. This method runs again on every AutoCommit settings change, so without
			// this step handlers would fire twice.
			if(this.autoCommitTimer != null)
			{
				// Stopping before disposing halts the timer so the old handler does not fire
				// during teardown.
				this.autoCommitTimer.Stop();
				this.autoCommitTimer.Dispose();
			}

			// Removing a delegate that was never added is a no-op in C#, so the first call with
			// autoCommitHandler unsubscribed is harmless.
			binderTabbedManager.AutoCommitEvent -= autoCommitHandler;
			AppClientDataController.AutoCommitEvent -= autoCommitHandler;

			AppEngine.Accounts.AutoCommitSettings autoCommitSettings = UserPrefsController.AutoCommitSettings;
			// Disabled auto commit leaves no timer running and no subscriptions. When enabled, the
			// events are subscribed even without a timer: EnableAutoCommit true with EnableTimer
			// false gives event-driven commits only.
			if(autoCommitSettings.EnableAutoCommit)
			{
				if(autoCommitSettings.EnableTimer)
				{
					// A zero or negative frequency creates no timer, while the event subscriptions
					// below still apply.
					if(autoCommitSettings.TimerFrequency > 0)
					{
						this.autoCommitTimer = new AutoCommitTimer(this.autoCommitHandler, autoCommitSettings.TimerFrequency);
						this.autoCommitTimer.Start();
					}
				}

				AppClientDataController.AutoCommitEvent += autoCommitHandler;
				this.binderTabbedManager.AutoCommitEvent += this.autoCommitHandler;
			}
		}
		#endregion

		#region Serialize Dock State
		/// <summary>
		/// Serializes the dock state.
		/// </summary>
		public void SaveDockState()
		{
			// A read-only cache gets no layout written, and no stream is created.
			if(CVEngine.Instance.Cache.IsReadOnly)
			{
				return;
			}

			try
			{
				// The stream is closed when the save fails too.
				using (FileStream stream = CVEngine.Instance.Cache.CreateDockStateStream())
				{
					// A null stream means nothing to save; the using statement tolerates null, so
					// no dispose call is made on it.
					if (stream != null)
					{
						AppStateSerializer appStateSerializer = new AppStateSerializer(Syncfusion.Runtime.Serialization.SerializeMode.BinaryFmtStream, stream);
						this.dockingManager.SaveDockState(appStateSerializer);
						// PersistNow writes the serialized layout to the stream; the stream is
						// closed only after that.
						appStateSerializer.PersistNow();
						stream.Close();
					}
				}
			}
			catch(Exception e)
			{
				// Failures are logged as a warning and not rethrown, so PersistWindowStates and
				// closing go on with the binder layout save.
				AppClientInstrumentor.AppClientMessages.Warning(string.Format("PrivaLia was unable to serialize the Docking State. {0}", e.Message));
			}
		}

		/// <summary>
		/// Reloads the app components.
		/// </summary>
		public void ReloadClientAppComponents()
		{
			// Null before the first InitializeAppComponents; otherwise every previously added
			// component button comes off the toolbar so the rebuild does not duplicate them.
			if (allAppComponents != null)
			{
				foreach (AppComponents appComponents in allAppComponents)
				{
					foreach (ToolStripButton tsButton in appComponents.ToolStripButtons)
					{
						this.mainFormToolStrip.Items.Remove(tsButton);
					}
				}
			}

			// The list is cleared and rebuilt from BindersAssemblyManager with access rights
			// checked again.
			this.allAppComponents = null;
			this.InitializeAppComponents();
		}

		/// <summary>
		/// Loads the dock state.
		/// </summary>
		private void LoadDockState()
		{
			// Stays false when there is no stream or when the docking manager rejects the saved
			// layout; either case falls back to default docking.
			bool looadedUserSettings = false;
			// Load Dock State
			FileStream stream = CVEngine.Instance.Cache.OpenDockStateStream();
			// No saved layout stream means the defaults below apply.
			if (stream != null)
			{
				AppStateSerializer appStateSerializer = new AppStateSerializer(Syncfusion.Runtime.Serialization.SerializeMode.BinaryFmtStream, stream);
				// The returned flag tells whether the saved layout was applied.
				looadedUserSettings = dockingManager.LoadDockState(appStateSerializer);
				stream.Close();
			}
			// Without a saved layout each panel places itself through its own SetDocking method.
			if (!looadedUserSettings)
			{
				appTreeView.SetDocking(dockingManager);
				navPanel.SetDocking(this);
				helpPanel.SetDocking(this.dockingManager, this);
				technicalHelpPanel.SetDocking(this.dockingManager, this);
				diagnosticsPanel.SetDocking(this.dockingManager, this);
			}

			// Visibility is set after any layout restore, so saved visibility is overridden:
			// technical help and diagnostics follow UI settings, and the navigation panel always
			// starts hidden.
			this.dockingManager.SetDockVisibility(technicalHelpPanel, PrivaLiaAppClient.UISettings.ShowTechnicalHelpPanel);
			this.dockingManager.SetDockVisibility(navPanel, false);
			this.dockingManager.SetDockVisibility(diagnosticsPanel, PrivaLiaAppClient.UISettings.ShowDiagnosticsPanel);
		}

		private void SetMainFormText(string text)
		{
			// Title is the environment display name, a dash, then the text; with environment
			// "Test" and text "Orders" it becomes "Test - Orders".
			this.Text = string.Format("{0} - {1}", CVEngine.Instance.EnvironmentDisplayName, text);
		}
		#endregion

		#region Initialization Methods

		private void InitializeToolStrip()
		{
			// Main Form Toolbar
			this.printButton = new AppToolStripActionButton(this.AppClientBinderController.PrintAction);
			this.toggleAppCatalogButton = new AppToolStripActionButton(this.AppClientMainFormController.ToggleApplicationCatalogAction);
			this.toggleHelpPanelButton = new AppToolStripActionButton(this.AppClientMainFormController.ToggleHelpPanelAction);
			this.toggleNavPanelButton = new AppToolStripActionButton(this.AppClientMainFormController.ToggleNavPanelAction);
			this.bookmarkButton = new AppToolStripActionButton(this.AppClientBinderController.CreateSnapshotAction);
			this.updateDllsButton = new AppToolStripActionButton(PrivaLiaAppClient.AppClientSystemSettingsController.UpdateDllsAction);
			this.forceUpdateDllsButton = new AppToolStripActionButton(PrivaLiaAppClient.AppClientSystemSettingsController.ForceUpdateDllsAction);
			// Array order is the left-to-right order of these left-aligned buttons.
			this.mainFormToolStrip.Items.AddRange(new ToolStripItem[] { this.printButton, this.toggleAppCatalogButton, this.toggleHelpPanelButton, this.toggleNavPanelButton, this.bookmarkButton, this.updateDllsButton, this.forceUpdateDllsButton });
		}

		private void InitializeAppComponents()
		{
			// Every component list is walked; entries that are null or have AppComponentsId 0 add
			// no buttons.
			allAppComponents = BindersAssemblyManager.GetAppComponents();

			AccessRightsMap accessRightMap = CVEngine.Instance.CurrentUser.EffectiveObjectRights;
			AccessRights accessRights;
			foreach (AppComponents appComponents in allAppComponents)
			{
				if (appComponents != null && (appComponents.AppComponentsId != 0))
				{
					accessRights = accessRightMap.GetRights(appComponents.AppComponentsId);
					// Buttons are added when the user can read the component or when no rights are
					// defined for it; a defined right without read hides them.
					if (accessRights.CanRead || accessRights.Undefined)
					{
						// Right-aligned ToolStrip items are laid out from the right edge, with the
						// first added rightmost. Reversing in place makes [A, B, C] add as C, B,
						// A, which still reads A B C left to right.
						appComponents.ToolStripButtons.Reverse();
						foreach (ToolStripButton tsButton in appComponents.ToolStripButtons)
						{
							tsButton.Alignment = ToolStripItemAlignment.Right;
							// Expression buttons receive the data controller before they join the
							// toolbar.
							if (tsButton is AppToolStripExpressionButton)
							{
								((AppToolStripExpressionButton)tsButton).InitializeAction(this.AppClientDataController);
							}
                            this.mainFormToolStrip.Items.Add(tsButton);
						}
					}
				}
			}
		}

		/// <summary>
		/// Initializes the ToolBar and Menu items of main form.
		/// </summary>
		private void InitializeMenuItems()
		{
			// Each top-level menu is built from its Initialize*MenuItems array; those methods also
			// assign the item fields.
			this.fileParentBarItem = new ParentToolStripMenuItemCV("File", this.InitializeFileMenuItems());

            this.editParentBarItem = new ParentToolStripMenuItemCV("Edit", this.InitializeEditMenuItems());
            // Edit, Navigation, Data and Window share the same open and close handlers. The open
            // handler only adds items for Window, Data and Navigation; the close handler clears
            // all three.
            this.editParentBarItem.DropDownOpening += OnPopupWindowMenu;
            this.editParentBarItem.DropDownClosed += OnPopupClosedWindowMenu;

			this.viewParentBarItem = new ParentToolStripMenuItemCV("View", this.InitializeViewMenuItems());

			this.navParentBarItem = new ParentToolStripMenuItemCV("Navigation", InitializeNavMenuItems());
            this.navParentBarItem.DropDownOpening += OnPopupWindowMenu;
            this.navParentBarItem.DropDownClosed += OnPopupClosedWindowMenu;

			this.toolsParentBarItem = new ParentToolStripMenuItemCV("Tools", InitializeToolsMenuItems());

            this.dataParentBarItem = new ParentToolStripMenuItemCV("Data", InitializeDataMenuItems());
            this.dataParentBarItem.DropDownOpening += OnPopupWindowMenu;
            this.dataParentBarItem.DropDownClosed += OnPopupClosedWindowMenu;

			this.windowParentBarItem = new ParentToolStripMenuItemCV("Window", InitializeWindowsMenuItems());
			this.windowParentBarItem.DropDownOpening += OnPopupWindowMenu;
			this.windowParentBarItem.DropDownClosed += OnPopupClosedWindowMenu;

			this.helpParentBarItem = new ParentToolStripMenuItemCV("Help", InitializeHelpMenuItems());

			// Array order is the left-to-right order of the top-level menus.
			this.mainMenu.Items.AddRange(new ToolStripItem[]
			{ this.fileParentBarItem, this.editParentBarItem, this.viewParentBarItem, this.navParentBarItem, this.toolsParentBarItem, this.dataParentBarItem, this.windowParentBarItem, this.helpParentBarItem});

			// Created after mainMenu is filled.
			this.sheetMenu = new SheetMenu(this);
		}

		/// <summary>
		/// Initializes the File Command Menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeFileMenuItems()
		{
			this.printPreviewMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintPreviewAction);
			this.printSetupMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintSetupAction);
			
			// InitializePrintMenuItems assigns the page setup, print all and blank print fields
			// used in this submenu.
			this.filePrintParentMenuItem = new ParentToolStripMenuItemCV("Print", this.InitializePrintMenuItems());
			this.exitBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ExitAction);
			this.closeBinderBarItem = new ToolStripMenuItemCV(this.AppClientBinderController.CloseBinderAction);
			this.closeAllBindersBarItem = new ToolStripMenuItemCV(this.AppClientBinderController.CloseAllAction);
			this.closeAllButCurrentBarItem = new ToolStripMenuItemCV(AppClientBinderController.CloseAllButCurrentBinderAction);
			
			// Like every menu array built in this class, this one contains a
			// HiddenLockHelpPanelMenuItem.
			return new ToolStripItem[] 
			{ 
				
					closeBinderBarItem, closeAllBindersBarItem, closeAllButCurrentBarItem, 
					new ToolStripSeparatorCV(), 
					printPreviewMenuItem, printSetupMenuItem, 
					filePrintParentMenuItem, 
					new ToolStripSeparatorCV(), 
					exitBarItem
					,new HiddenLockHelpPanelMenuItem()
			};
		}

		/// <summary>
		/// Initializes the Edit Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeEditMenuItems()
		{
			this.copyTextMenuItem = new ToolStripMenuItemCV(AppClientDataController.CopyTextAction);
			this.cutTextMenuItem = new ToolStripMenuItemCV(AppClientDataController.CutTextAction);
			this.pasteTextMenuItem = new ToolStripMenuItemCV(AppClientDataController.PasteTextAction);

			// The three Hidden items wrap the same action objects as the visible cut, copy and
			// paste items.
			return new ToolStripItem[] { cutTextMenuItem, copyTextMenuItem, pasteTextMenuItem,					
					new HiddenToolStripMenuItemCV(AppClientDataController.CutTextAction),
					new HiddenToolStripMenuItemCV(AppClientDataController.CopyTextAction),
					new HiddenToolStripMenuItemCV(AppClientDataController.PasteTextAction),					
					new HiddenLockHelpPanelMenuItem()
			};
		}

		/// <summary>
		/// Initializes the View Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeViewMenuItems()
		{
			this.navigationBarItem = new ToolStripMenuItemCV(AppClientMainFormController.AppClientNavigationUIAction);
			this.dashboardBinderBarItem = new ToolStripMenuItemCV(AppClientBinderController.OpenDashboardBinderAction);
			this.showDataContextMenuItem = new ToolStripMenuItemCV(this.UserPrefsController.ShowDataContextPanelAction);
			this.showPendingDataMenuItem = new ToolStripMenuItemCV(this.AppClientMainFormController.TogglePendingDataAction);
			this.toggleNavPanelMenuItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ToggleNavPanelAction);
			this.toggleAppCatalogMenuItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ToggleApplicationCatalogAction);
			this.toggleHelpPanelMenuItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ToggleHelpPanelAction);
			// Unlike the other toggles, this one wraps a ShowDiagnosticsPanelAction created here
			// over UserPrefsController, not an action held by a controller.
			this.toggleDiagnosticsPanelMenuItem = new ToolStripMenuItemCV(new ShowDiagnosticsPanelAction(this.UserPrefsController));
			
			return new ToolStripItem[]{
			this.toggleAppCatalogMenuItem					
			,this.toggleNavPanelMenuItem
			,this.navigationBarItem
			,this.dashboardBinderBarItem
			,this.toggleHelpPanelMenuItem
			,this.toggleDiagnosticsPanelMenuItem
			,new ToolStripSeparatorCV(),
			this.showDataContextMenuItem
			,this.showPendingDataMenuItem
			,new HiddenLockHelpPanelMenuItem()} ;
		}

		/// <summary>
		/// Initializes the Nav Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeNavMenuItems()
		{		
			// Shares CreateSnapshotAction with bookmarkButton on the toolbar.
			bookmarkBarItem = new ToolStripMenuItemCV(this.AppClientBinderController.CreateSnapshotAction);
			addToShortcutsBarItem = new ToolStripMenuItemCV(this.UserPrefsController.AddToFavoritesAction);
							
			return new ToolStripItem[] 
			{  
				
				bookmarkBarItem , 
				addToShortcutsBarItem,
				new HiddenLockHelpPanelMenuItem()
			};
		}
		
		/// <summary>
		/// Initializes the Tools Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeToolsMenuItems()
		{	
			optionsBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ToolsOptionsAction);
			sysConfigBarItem = new ToolStripMenuItemCV(this.AppClientBinderController.OpenSysConfigBinderAction);
			changePasswordBarItem = new ToolStripMenuItemCV(this.UserPrefsController.ChangePasswordAction);
			serverTasksItem = new ToolStripMenuItemCV(this.AppClientMainFormController.ServerTasksAction);
			// Wraps a new DashboardManagerAction over the main form controller.
			dashboardManagerItem = new ToolStripMenuItemCV(new DashboardManagerAction(AppClientMainFormController));

			// The connected-state toggle comes after the hidden lock item and a separator, at the
			// bottom of Tools.
			return new ToolStripItem[] {  optionsBarItem
							 , sysConfigBarItem
							 , changePasswordBarItem
                             , serverTasksItem
                             , dashboardManagerItem
                             , new HiddenLockHelpPanelMenuItem()

							 , new ToolStripSeparatorCV()
							 , new ToolStripMenuItemCV(PrivaLiaAppClient.UserPrefsController.ToggleConnectedAction)
							 };
			}

			
			
		/// <summary>
		/// Initializes the Data Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeDataMenuItems()
		{
			// Created with no children; CreateDynamicMenuItemsData fills them from the active
			// sheet each time the Data menu opens.
			this.addRecordsParentItem = new ParentToolStripMenuItemCV("AddRecords");
			this.deleteRecordsParentItem = new ParentToolStripMenuItemCV("DeleteRecords");
			this.copyRecordMenuItem = new ToolStripMenuItemCV(AppClientDataController.CopyRecordAction);
			this.copyRecordChildrenMenuItem = new ToolStripMenuItemCV(AppClientDataController.CopyRecordWithChildrenAction);
			this.cutRecordMenuItem = new ToolStripMenuItemCV(AppClientDataController.CutRecordAction);
			this.pasteRecordsMenuItem = new ToolStripMenuItemCV(AppClientDataController.PasteRecordAction);
			// Children are built when the Data menu opens, one pair per parent list and one item
			// per child list.
			this.copyToListParentItem = new ParentToolStripMenuItemCV("CopyToList");
			this.duplicateRecordMenuItem = new ToolStripMenuItemCV(AppClientDataController.DuplicateRecordAction);

			return new ToolStripItem[] 
			{ 
				this.addRecordsParentItem
				, this.deleteRecordsParentItem
				, new ToolStripSeparatorCV()
				, this.cutRecordMenuItem
				, this.copyRecordMenuItem
				, this.copyRecordChildrenMenuItem
				, this.pasteRecordsMenuItem
				, this.copyToListParentItem
				, this.duplicateRecordMenuItem

				, new HiddenLockHelpPanelMenuItem()
			};
		}
		/// <summary>
		/// Initializes the Window Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeWindowsMenuItems()
		{
			this.maximizeWorkspaceMenuItem = new ToolStripMenuItemCV(PrivaLiaAppClient.AppClientMainFormController.ToggleMaximizeWorkspaceAction);
			// The maximize item starts out first, but CreateDynamicMenuItemsWindows inserts
			// binder, search, list and snapshot items above it each time the menu opens.
			return new ToolStripItem[] { maximizeWorkspaceMenuItem,
					new HiddenLockHelpPanelMenuItem()
			};
		}
	

		/// <summary>
		/// Initializes Help Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeHelpMenuItems()
		{
			this.helpHomePageBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.HelpHomePageAction);
			this.helpPrivaLiaBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.HelpPrivaLiaAction);
			this.privaLiaWebSiteBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.PrivaLiaWebSiteAction);
			this.privaLiaSupportSiteBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.PrivaLiaSupportSiteAction);
			this.privaLiaTestConnectionPerformance = new ToolStripMenuItemCV(this.AppClientMainFormController.PrivaLiaTestConnectionPerformanceAction);
			this.aboutPrivaLiaBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.HelpAboutPrivaLiaAction);

			// Separators split the help topic from the web links, test connection item and About
			// entry.
			return new ToolStripItem[]
			{
				helpPrivaLiaBarItem, new ToolStripSeparatorCV(), helpHomePageBarItem, privaLiaWebSiteBarItem, privaLiaSupportSiteBarItem, privaLiaTestConnectionPerformance, new ToolStripSeparatorCV(), aboutPrivaLiaBarItem
				,new HiddenLockHelpPanelMenuItem()
			};
		}

		/// <summary>
		/// Initializes Help Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializeHelpOtherMenuItems()
		{
			ToolStripMenuItemCV helpOtherNoneBarItem = new ToolStripMenuItemCV(this.AppClientMainFormController.HelpOtherNoneAction);

			return new ToolStripItem[]
			{
				helpOtherNoneBarItem
				,new HiddenLockHelpPanelMenuItem()
			};
		}

	
		/// <summary>
		/// Initializes the Print Command menu
		/// </summary>
		/// <returns></returns>
		private ToolStripItem[] InitializePrintMenuItems()
		{
			// Assigns the print-related fields that File > Print shows; InitializeFileMenuItems
			// calls this.
			this.pageSetupMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PageSetupAction);
			this.printAllMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintAllAction);
			this.printBlankMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintBlankAction);
			this.printPreviewBlankMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintPreviewBlankAction);
			this.printBlankAllMenuItem = new ToolStripMenuItemCV(AppClientBinderController.PrintBlankAllAction);
			this.resetPageSettingsMenuItem = new ToolStripMenuItemCV(AppClientBinderController.ResetPageSettingsAction);
			

			return new ToolStripItem[] { pageSetupMenuItem, resetPageSettingsMenuItem, new ToolStripSeparatorCV(), printAllMenuItem, printPreviewBlankMenuItem
				, printBlankMenuItem
				, printBlankAllMenuItem,
				
					new HiddenLockHelpPanelMenuItem()
			};
		}

       

		/// <summary>
		/// Initializes the Status bar
		/// </summary>
		private void InitializeStatusBar()
		{
			this.statusBar = new UI.StatusBarCV();
			// Added straight to Controls; ShowStatusbar later only toggles its Visible flag.
			this.Controls.Add(this.statusBar);
		}
	
		/// <summary>
		/// Initializes the Group bar
		/// </summary>
		private void InitializeGroupBar()
		{
			this.InitializeApplicationCatalog();
		}

		private void InitializeApplicationCatalog()
		{
			this.appTreeView = new UI.AppClientCatalogUI.AppClientTreeView(this) { Name = "appTreeView" };

			// Set Docking Settings
			this.dockingManager.SetEnableDocking(this.appTreeView, true);
			// The catalog gets no close button, so the catalog toggle or auto-hide must be used to
			// hide it.
			this.dockingManager.SetDockLabel(this.appTreeView, this.appTreeView.Text);
			this.dockingManager.SetCloseButtonVisibility(this.appTreeView, false);
			this.dockingManager.SetMenuButtonVisibility(this.appTreeView, PrivaLiaAppClient.UISettings.ShowDockingMenu);
			this.dockingManager.SetDockIcon(this.appTreeView, AppUICommonUtil.GetPanelImageIndex("Catalog"));
		}

		/// <summary>
		/// Initializes the help panel.
		/// </summary>
		private void InitializeHelpPanel()
		{
			// Named panel built from the runtime settings name; the dock label starts with the
			// unlocked text and ToggleLockHelpPanels rewrites it later.
			this.helpPanel = new DynamicHelpPanel(PrivaLia.Config.RuntimeSettings.Name) { Name = "helpPanel" };

			// Set Docking Settings
            this.dockingManager.SetEnableDocking(this.helpPanel,true);
            this.dockingManager.SetCloseButtonVisibility(this.helpPanel, false);			
			this.dockingManager.SetMenuButtonVisibility(this.helpPanel, PrivaLiaAppClient.UISettings.ShowDockingMenu);
			this.dockingManager.SetDockIcon(this.helpPanel, AppUICommonUtil.GetPanelImageIndex("Help"));
			// Resource.String is called with the caption key and the unlocked label as an
			// argument; ToggleLockHelpPanels repeats this with the current lock label.
			this.dockingManager.SetDockLabel(this.helpPanel, Resource.String("HelpPanel.Text", Resource.String("HelpPanel.UnLocked")));
		}

		/// <summary>
		/// Initializes the technical help panel.
		/// </summary>
		private void InitializeTechnicalHelpPanel()
		{
			this.technicalHelpPanel = new TechnicalHelpPanel(PrivaLia.Config.RuntimeSettings.Name) { Name = "technicalHelpPanel" };

			// Set Docking Settings
            this.dockingManager.SetEnableDocking(this.technicalHelpPanel, true);
            this.dockingManager.SetCloseButtonVisibility(this.technicalHelpPanel, false);
			this.dockingManager.SetMenuButtonVisibility(this.technicalHelpPanel, PrivaLiaAppClient.UISettings.ShowDockingMenu);
			this.dockingManager.SetDockIcon(this.technicalHelpPanel, AppUICommonUtil.GetPanelImageIndex("Help"));
			// The same unlocked label argument as the help panel, so all three help-style panels
			// start with matching captions.
			this.dockingManager.SetDockLabel(this.technicalHelpPanel, Resource.String("TechnicalHelpPanel.Text", Resource.String("HelpPanel.UnLocked")));
		}

		/// <summary>
		/// Initializes the diagnostics panel.
		/// </summary>
		private void InitializeDiagnosticsPanel()
		{
			this.diagnosticsPanel = new DiagnosticsPanel() { Name = "diagnosticsPanel" };

			// Set Docking Settings
			this.dockingManager.SetEnableDocking(this.diagnosticsPanel, true);
			this.dockingManager.SetCloseButtonVisibility(this.diagnosticsPanel, false);
			this.dockingManager.SetMenuButtonVisibility(this.diagnosticsPanel, PrivaLiaAppClient.UISettings.ShowDockingMenu);
			this.dockingManager.SetDockIcon(this.diagnosticsPanel, AppUICommonUtil.GetPanelImageIndex("Help"));
			// Shares the "Help" image index with both help panels.
			this.dockingManager.SetDockLabel(this.diagnosticsPanel, Resource.String("DiagnosticsPanel.Text", Resource.String("HelpPanel.UnLocked")));
		}
		/// <summary>
		/// Initializes the task notes panel.
		/// </summary>
		private void InitializeTaskNotesPanel()
		{
			// Without a repository the field stays null and the panel is never registered with the
			// docking manager.
			if (CVEngine.Instance.IsRepositoryEnabled)
			{
				this.taskNotesPanel = new TaskNotesPanel(CVEngine.Instance.CurrentUser.RecentTaskNumbers) { Name = "taskNotesPanel" };

				// Set Docking Settings
				this.dockingManager.SetEnableDocking(this.taskNotesPanel, true);
				this.dockingManager.SetDockLabel(this.taskNotesPanel, Resource.String("TaskNotesPanel.Text"));
				this.dockingManager.SetCloseButtonVisibility(this.taskNotesPanel, false);
				this.dockingManager.SetMenuButtonVisibility(this.taskNotesPanel, PrivaLiaAppClient.UISettings.ShowDockingMenu);
				this.dockingManager.SetDockIcon(this.taskNotesPanel, AppUICommonUtil.GetPanelImageIndex("TaskID"));

			}
		}

		/// <summary>
		/// Inits the NavigationPanel.
		/// </summary>
		private void InitializeNavPanel()
		{
			this.navPanel = new NavPanel(PrivaLiaAppClient.AppClientDataController, PrivaLiaAppClient.AppClientBinderController, PrivaLiaAppClient.UserPrefsController, PrivaLiaAppClient.AppClientMainFormController, PrivaLiaAppClient.AppClientDocumentManagementController);
			// Runs right after the panel exists; when the data context setting is on, it may show
			// the panel and load its tab at once.
			this.ToggleDataContextPanel(false);
			this.navPanel.Menu = new PrivaLia.AppUIWinForm.Navigation.NavMenu(this);
			this.navForm = new Form()
			{
				Size = new System.Drawing.Size(600, 400),
				MinimumSize = new System.Drawing.Size(200, 100),
				MinimizeBox = false,
				MaximizeBox = false,
				ControlBox = false,
				FormBorderStyle = FormBorderStyle.SizableToolWindow
			};
			// Fill docking makes the nav panel cover navForm's client area.
			this.navPanel.Dock = DockStyle.Fill;
			this.navForm.Controls.Add(this.navPanel);
			// Starts hidden; ShowNavPanel makes it visible through the docking manager.
			this.navPanel.Visible = false;

            this.dockingManager.SetEnableDocking(this.navPanel, true);
			this.dockingManager.SetDockLabel(this.navPanel, this.navPanel.DockLabel);
			this.dockingManager.SetCloseButtonVisibility(this, true);
			this.dockingManager.SetAutoHideButtonVisibility(this, true);
			this.dockingManager.SetMenuButtonVisibility(navPanel, PrivaLiaAppClient.UISettings.ShowDockingMenu);

			// The panel gets the docking manager so it can work with its own docking.
			this.navPanel.DockingManager = this.dockingManager;

			this.dockingManager.SetDockIcon(this.navPanel, AppUICommonUtil.GetPanelImageIndex("Navigation"));
		}
		
		/// <summary>
		/// Initializes the event listeners.
		/// </summary>
		private void InitEventListeners()
		{
			// Both preference events go to OnUpdateUISettings, which switches on the hint.
			PrivaLiaAppClient.UserPrefsController.UpdateUISettingsEvent += OnUpdateUISettings;
			PrivaLiaAppClient.UserPrefsController.UpdateAppCatalogUISettingsEvent += OnUpdateUISettings;
			PrivaLiaAppClient.AppClientDataController.DataStatusEvent += OnTrackDataStatus;

			this.Disposed += OnDisposed;
			this.Load += OnLoad;
			this.KeyDown += OnKeyDown;
			// KeyPreview is set in InitializeComponent so form-level keys reach OnKeyDown; the
			// menu strip is hooked as well for keys pressed while it has focus.
			this.mainMenu.KeyDown += OnKeyDown;
			// Second AutoHideAnimationStop subscriber after the constructor's; this one swaps the
			// open and close intervals.
			this.dockingManager.AutoHideAnimationStop += OnAutoHideAnimationStop;
			this.dockingManager.DockVisibilityChanged += OnDockVisibilityChanged;
			this.dockingManager.DockAllow += OnDockAllowEvent;
			this.dockingManager.DragFeedbackStop += OnDockingManagerDragStop;
			this.dockingManager.DragFeedbackStart += OnDockingManagerDragStart;

			//app server
			CVEngine.Instance.ConnectionManager.ConnectionStateChangedEvent += OnConnectionStateChanged;

			//autoCommit
			autoCommitHandler = this.AppClientDataController.OnCommitData;
			// Every completion event clears the status indicator, while each progress event below
			// sets its own message.
			PrivaLiaAppClient.AppClientDataController.DataEngine.CommitDataCompleteEvent += OnFetchingDataCompleted;
			PrivaLiaAppClient.AppClientDataController.DataEngine.FillDataCompleteEvent += OnFetchingDataCompleted;
			PrivaLiaAppClient.AppClientDataController.DataEngine.FillSearchDataCompleteEvent += OnFetchingDataCompleted;
			PrivaLiaAppClient.AppClientDataController.SearchBackgroundWorker.ProgressChanged += OnFetchingDataSearch;
			PrivaLiaAppClient.AppClientDataController.DataEngine.CommitDataProgressChangedEvent += OnFetchingDataCommit;
			PrivaLiaAppClient.AppClientDataController.DataEngine.FillDataProgressChangedEvent += OnFetchingDataFill;
			PrivaLiaAppClient.AppClientDataController.DataEngine.FillSearchDataProgressChangedEvent += OnFetchingDataBackground;
		}

		/// <summary>
		/// Sets personalized visibility of each menu item in each menu
		/// </summary>
		/// <param name="uiSettings"></param>
		private void SetUserVisibilityPrefOfBarsInMenus(AppEngine.Accounts.UISettings uiSettings)
		{
		}

		private void SetMainFormToolTips()
		{
		}

		private void SetBarVisibleState(Bar bar, bool showBar)
		{
		}

		/// <summary>
		/// Shows the menu.
		/// </summary>
		/// <param name="showMenu">if set to <c>true</c> shows the menu.</param>
		private void ShowMenu(bool showMenu)
		{
		}

		/// <summary>
		/// Shows the toolbar.
		/// </summary>
		/// <param name="showToolbar">if set to <c>true</c> [show toolbar].</param>
		private void ShowToolbar(bool showToolbar)
		{
			// Hides or shows the whole toolbar, app component buttons included.
			this.mainFormToolStrip.Visible = showToolbar;
		}

		/// <summary>
		/// Shows the statusbar.
		/// </summary>
		/// <param name="showStatusbar">if set to <c>true</c> [show statusbar].</param>
		private void ShowStatusbar(bool showStatusbar)
		{
			this.statusBar.Visible = showStatusbar;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the status of the app server connection changed events.
		/// </summary>
		/// <param name="oldState">The connection state before the change.</param>
		/// <param name="newState">The connection state after the change.</param>
		public void OnConnectionStateChanged(ConnectionState oldState, ConnectionState newState)
		{
			// The express library, when present, learns only connected (Ready) or not.
			if (CVEngine.Instance.ExpressLib != null)
			{
				CVEngine.Instance.ExpressLib.SetConnectionState(newState == ConnectionState.Ready);
			}

			// Ready is the only state treated as connected; every other state counts as
			// disconnected.
			bool appServerEnabled = (newState == ConnectionState.Ready);

			if (this.InvokeRequired)
			{
				//Lock the UI from being accessed on another thread.  This prevents InvalidOperationException
				//that occurs when the operation times out and a background handler thread attempts to write
				//to the lock UI form on the main thread.
				DisplayConnectNotificationDelegate callback = this.DisplayConnectionNotification;
				// Invoke runs the display on the UI thread and blocks this thread until it
				// finishes.
				this.Invoke(callback, new object[] { appServerEnabled });
			}
			else
			{
				this.DisplayConnectionNotification(appServerEnabled);
			}
		}

		private delegate void DisplayConnectNotificationDelegate(bool appServerEnabled);
		private void DisplayConnectionNotification(bool appServerEnabled)
		{
			//Set the connection indicator state used outside of the state board (i.e. database buttons to reflect IsConnection state)
			this.statusBar.SetConnectionStatus(appServerEnabled);
			// The popup is shown only when the user has the connected-state indicator enabled.
			if (this.UserPrefsController.UISettings.ShowConnectedStateIndicator)
			{
				//Determine whether to display online/offline
				string display;
				if (appServerEnabled)
				{
					display = Resource.String("MainForm.Connected.Message");
				}
				else
				{
					display = Resource.String("MainForm.Disconnected.Message");
				}
				// Centered popup; it closes after the TimerInterval set in the constructor.
				this.connectionNotification.ShowNotification(SplashAlignment.Center, display);
			}
		}

		public PrivaLia.DB.Core.DataViewContext GetDataViewContext()
		{
			// Null when there is no active sheet or it is not a Sheet.
			Sheet sh = PrivaLiaAppClient.GetActiveSheet() as Sheet;
			if (sh != null)
			{
				return sh.SheetContext;
			}
			return null;
		}

		public void ShowDashboardManager()
		{
			var dm = new DashboardManagerWindow(PrivaLiaAppClient.AppClientDataController, PrivaLiaAppClient.AppClientBinderController, PrivaLiaAppClient.AppClientActivityController);
			// Modal: blocks until the dashboard manager window closes.
			dm.ShowDialog();
		}

		public void ShowNavPanel()
		{
			this.dockingManager.SetDockVisibility(this.navPanel, true);
			// Making the panel visible and then activating it brings it to the front.
			this.dockingManager.ActivateControl(this.navPanel);
		}

        public delegate void SyncInvoke(SheetBase sheet);

        public void ToggleNavigationPanel()
		{
			// Visibility is read from navPanel.Visible and changed through the docking manager, so
			// the two stay in step.
			if (this.navPanel.Visible)
			{
				this.dockingManager.SetDockVisibility(this.navPanel, false);
			}
			else
			{
				this.ShowNavPanel();
			}
		}

		/// <summary>
		/// Does nothing when the panel is already hidden.
		/// </summary>
		public void CloseNavPanel()
		{
			if (this.navPanel.Visible)
			{
				this.dockingManager.SetDockVisibility(this.navPanel, false);
			}
		}

		public void ToggleApplicationCatalog()
		{
			// Showing also activates the catalog; hiding only changes its visibility.
			if (this.appTreeView.Visible)
			{
				this.dockingManager.SetDockVisibility(this.appTreeView, false);
			}
			else
			{
				this.dockingManager.SetDockVisibility(this.appTreeView, true);
				this.dockingManager.ActivateControl(this.appTreeView);
			}
		}

		public void ToggleHelpPanel()
		{
			if (this.helpPanel.Visible)
			{
				this.dockingManager.SetDockVisibility(this.helpPanel, false);
			}
			else
			{
				this.dockingManager.SetDockVisibility(this.helpPanel, true);
				this.dockingManager.ActivateControl(this.helpPanel);
			}
		}

		/// <summary>
		/// Brings up help panel to front.
		/// </summary>
		public void ActivateHelpPanel()
		{
			this.dockingManager.ActivateControl(this.helpPanel);
		}

		public void TogglePendingData(DB.Core.CommitErrorMap errorMap)
		{
			// A visible pending data tab is unloaded and errorMap is ignored; otherwise the nav
			// panel is shown if needed and the tab is loaded and activated with errorMap.
			if (this.navPanel.IsPendingDataTabVisible)
			{
				this.navPanel.UnloadPendingDataTab();
			}
			else
			{
				if (!navPanel.Visible)
				{
					this.ShowNavPanel();
				}

				this.navPanel.LoadPendingDataTab();
				this.navPanel.ActivatePendingDataPanel(errorMap);
			}
		}
		public void ToggleDataContextPanel(bool updateContext)
		{
			// Three cases: tab shown but setting off unsubscribes and unloads; setting on shows
			// the panel, loads the tab and optionally refreshes; setting off with no tab does
			// nothing.
			if (this.navPanel.IsDataContextTabVisible && !PrivaLiaAppClient.UISettings.ShowDataContextPanel)
			{
				// Unsubscribing before unloading removes the tab's handler while the tab is still
				// reachable.
				this.updateDataContextPanelEvent -= navPanel.DataContextTab.GetDataContextUpdateUISettingsEvent();
				this.navPanel.UnloadDataContextTab();
			}
			else if (PrivaLiaAppClient.UISettings.ShowDataContextPanel)
			{
				if (!navPanel.Visible)
				{
					ShowNavPanel();
				}
		
				navPanel.LoadDataContextTab();
				// The delegate is null only when nothing is subscribed, so this adds the tab's
				// handler at most once across repeated calls.
				if (onUpdateDataContextPanelEvent == null)
				{
					this.updateDataContextPanelEvent += navPanel.DataContextTab.GetDataContextUpdateUISettingsEvent();
				}
				// With updateContext true the just-loaded tab is told to refresh;
				// OnUpdateUISettings passes true and InitializeNavPanel passes false.
				if (updateContext)
				{
					this.onUpdateDataContextPanelEvent(this, new AppUICommon.EventArgs.UISettingsEventArgs(AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.UpdateDataContext));
				}
			}
		}

		

		public void MaximizeWorkspace()
		{
			// Restore branch: panels whose pre-maximize flag was false are pinned again, then all
			// five auto-hide buttons come back.
			if (this.isWorkspaceMaximized)
			{
				if (!this.isCatalogMinimized)
				{
					dockingManager.SetAutoHideMode(this.appTreeView, false);
				}
				if (!this.isNavPanelMinimized)
				{
					dockingManager.SetAutoHideMode(this.navPanel, false);
				}
				if (!this.isHelpPanelMinimized)
				{
					dockingManager.SetAutoHideMode(this.helpPanel, false);
				}
				if (!this.isTechHelpPanelMinimized)
				{
					dockingManager.SetAutoHideMode(this.technicalHelpPanel, false);
				}
				if (!this.isDiagnosticsPanelMinimized)
				{
					dockingManager.SetAutoHideMode(this.diagnosticsPanel, false);
				}

				dockingManager.SetAutoHideButtonVisibility(this.technicalHelpPanel, true);
				dockingManager.SetAutoHideButtonVisibility(this.helpPanel, true);
				dockingManager.SetAutoHideButtonVisibility(this.navPanel, true);
				dockingManager.SetAutoHideButtonVisibility(this.appTreeView, true);
				dockingManager.SetAutoHideButtonVisibility(this.diagnosticsPanel, true);
			}
			else
			{
				// Maximize branch: current auto-hide modes are recorded first so the restore
				// branch can put back only what was pinned.
				isNavPanelMinimized = dockingManager.GetAutoHideMode(this.navPanel);
				isHelpPanelMinimized = dockingManager.GetAutoHideMode(this.helpPanel);
				isTechHelpPanelMinimized = dockingManager.GetAutoHideMode(this.technicalHelpPanel);
				isCatalogMinimized = dockingManager.GetAutoHideMode(this.appTreeView);
				isDiagnosticsPanelMinimized = dockingManager.GetAutoHideMode(this.diagnosticsPanel);

				// Every panel is auto-hidden, clearing space for the workspace.
				dockingManager.SetAutoHideMode(this.technicalHelpPanel, true);
				dockingManager.SetAutoHideMode(this.helpPanel, true);
				dockingManager.SetAutoHideMode(this.navPanel, true);
				dockingManager.SetAutoHideMode(this.appTreeView, true);
				dockingManager.SetAutoHideMode(this.diagnosticsPanel, true);

				// Auto-hide buttons are hidden so the user cannot pin a panel while maximized.
				dockingManager.SetAutoHideButtonVisibility(this.technicalHelpPanel, false);
				dockingManager.SetAutoHideButtonVisibility(this.helpPanel, false);
				dockingManager.SetAutoHideButtonVisibility(this.navPanel, false);
				dockingManager.SetAutoHideButtonVisibility(this.appTreeView, false);
				dockingManager.SetAutoHideButtonVisibility(this.diagnosticsPanel, false);
			}

			// Flipped last so the next call takes the other branch.
			this.isWorkspaceMaximized = !this.isWorkspaceMaximized;
		}

		/// <summary>
		/// Attach BinderTabbedManger.
		/// </summary>
		/// <param name="appClientBinderTabbedManager">The binder tabbed manager.</param>
		public void AttachBinderTabbedManager(AppClientBinderTabbedManager appClientBinderTabbedManager)
		{
			this.binderTabbedManager = appClientBinderTabbedManager;
            // The manager hooks itself into this MDI container; Dispose later detaches it.
            this.binderTabbedManager.AttachToMdiContainer(this);            
		}

		public SheetBase GetActiveSheet()
		{
			// Null when no MDI child is active or the active child is not a BinderPanel.
			if (this.ActiveMdiChild != null && this.ActiveMdiChild is BinderPanel)
			{
				return ((BinderPanel)this.ActiveMdiChild).CurrentSheet;
			}

			return null;
		}

		public bool IsActiveSheetInBinder(SheetBase sheet)
		{
			// No binder manager attached yet means no sheet can be active in a binder.
			if (this.binderTabbedManager == null)
			{
				return false;
			}
			return this.binderTabbedManager.IsActiveSheetInBinder(sheet);
		}

		/// <summary>
		/// Shows the message in status bar.
		/// </summary>
		/// <param name="statusbarText">The statusbar text.</param>
		public void ShowMessageInStatusbar(string statusbarText)
		{
			this.statusBar.SetMessage(statusbarText);
		}

		/// <summary>
		/// Clears the statusbar.
		/// </summary>
		public void ClearStatusbar()
		{
			// A hidden status bar is left as it is.
			if (this.statusBar.Visible)
			{
				this.statusBar.SetMessage(string.Empty);
			}
		}
	
		/// <summary>
		/// Persists the window and dock states for later load.
		/// </summary>
		public void PersistWindowStates()
		{
			// Save Window/Setting states
			if (this.WindowState != FormWindowState.Minimized)
			{
				// Size is saved only when not minimized so a minimized window does not overwrite
				// the stored dimensions; the window state is saved in every case.
				PrivaLiaAppClient.UISettings.MainFormHeight = this.Height;
				PrivaLiaAppClient.UISettings.MainFormWidth = this.Width;
			}
			PrivaLiaAppClient.UISettings.MainFormWindowState = this.WindowState;
			// Dock layout is saved next (skipped for a read-only cache), then binder layout
			// settings.
			this.SaveDockState();
			PrivaLiaAppClient.UserPrefsController.SaveBinderLayoutSettings();
		}

		/// <summary>
		/// Toggle Lock Help Panels intermittently.
		/// </summary>
		public void ToggleLockHelpPanels()
		{
			// Locking pins an auto-hidden help panel so locked help stays in view; unlocking does
			// not change auto-hide mode.
			this.helpPanelLocked = !this.helpPanelLocked;
			if (this.helpPanelLocked && dockingManager.GetAutoHideMode(this.helpPanel))
			{
				dockingManager.SetAutoHideMode(this.helpPanel, false);
			}

			// The same Locked or UnLocked label goes into all three panel captions.
			string key = (this.helpPanelLocked) ? Resource.String("HelpPanel.Locked") : Resource.String("HelpPanel.UnLocked");
			dockingManager.SetDockLabel(helpPanel, Resource.String("HelpPanel.Text", key));
			dockingManager.SetDockLabel(technicalHelpPanel, Resource.String("TechnicalHelpPanel.Text", key));
			dockingManager.SetDockLabel(diagnosticsPanel, Resource.String("DiagnosticsPanel.Text", key));
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.mainFormToolStrip = new PrivaLia.AppUIWinForm.AppToolStrip();
            this.mainFormToolStrip.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            this.dockingManager = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dockingManager)).BeginInit();
			// 
            // mainFormToolStrip
            // 
            this.mainFormToolStrip.Office12Mode = true;
            this.Controls.Add(this.mainFormToolStrip);
            // 
            // mainMenu
            // 
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.ShowItemToolTips = true;
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(696, 24);
            this.mainMenu.TabIndex = 9;
            this.mainMenu.Text = "mainMenu";
            this.Controls.Add(this.mainMenu);			
            this.MainMenuStrip = this.mainMenu;
            // 
            // dockingManager
            // 
            this.dockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("dockingManager.DockLayoutStream")));
			this.dockingManager.EnableContextMenu = false;
			this.dockingManager.HostForm = this;
            this.dockingManager.HostControl = this;
			this.dockingManager.DragProviderStyle = DragProviderStyle.VS2005;
            this.dockingManager.ActiveCaptionFont = PrivaLia.WinFormCore.WinFormsUtil.BoldAppClientTabFont;
            this.dockingManager.ActiveCaptionForeGround = System.Drawing.Color.White;
            this.dockingManager.InActiveCaptionFont = PrivaLia.WinFormCore.WinFormsUtil.BoldAppClientTabFont;
            this.dockingManager.InActiveCaptionForeGround = System.Drawing.Color.White;			
            this.dockingManager.CloseEnabled = false;
            this.dockingManager.AutoHideTabFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dockingManager.DockTabFont = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dockingManager.DragAllow += new DragAllowEventHandler(this.OnDockingManagerDragAllow);
			this.dockingManager.ProvideGraphicsItems += new ProvideGraphicsItemsEventHandler(this.OnDockingManagerProvideGraphicsItems);
			this.dockingManager.ThemesEnabled = true;
			this.dockingManager.EnableContextMenu = true;
			this.dockingManager.ImageList = PrivaLia.AppUICommon.AppUICommonUtil.GetPanelImageList();
			this.dockingManager.DockContextMenu += new DockContextMenuEventHandler(this.OnDockContextMenu);
			// 
			// MainForm
			// 
			this.Size = new System.Drawing.Size(PrivaLiaAppClient.UISettings.MainFormWidth, PrivaLiaAppClient.UISettings.MainFormHeight);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = PrivaLiaAppClient.UISettings.MainFormWindowState;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("Desktop")));
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.Name = "MainForm";
            this.SetMainFormText("PrivaLia");
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.dockingManager)).EndInit();
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
            this.mainFormToolStrip.ResumeLayout(false);
            this.mainFormToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

		#region AppClientManager Methods

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Without exit permission the close is cancelled and nothing is persisted; otherwise
			// state is saved before the base class raises FormClosing.
			if (PrivaLiaAppClient.AppClientMainFormController.ExitAction.HasPermission)
			{
				this.PersistWindowStates();
				base.OnFormClosing(e);
			}
			else
			{
				e.Cancel = true;
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// Binders are closed before the tabbed manager is detached and disposed; closing them
				// at exit leaves the layout saved by PersistWindowStates as it was.
				var binderLayout = PrivaLiaAppClient.UISettings.BinderLayoutSettings;
				// Both layout settings are read before CloseAllBinders and written back after it,
				// undoing any change closing makes to them.
				var bookmarkLayout = PrivaLiaAppClient.UISettings.BookmarkLayoutSettings;
				this.AppClientBinderController.CloseAllBinders();
				PrivaLiaAppClient.UISettings.BinderLayoutSettings = binderLayout;
				PrivaLiaAppClient.UISettings.BookmarkLayoutSettings = bookmarkLayout;
				if (this.binderTabbedManager != null)
				{
					// Detached from the MDI container before disposal; the manager exists only
					// after AttachBinderTabbedManager.
					this.binderTabbedManager.DetachFromMdiContainer(this, false);
					this.binderTabbedManager.Dispose();
				}

				// The auto-commit timer is disposed here, as it is not in components.
				if (this.autoCommitTimer != null)
				{
					this.autoCommitTimer.Dispose();
				}

                // Disposing components also disposes dockingManager, which was constructed with
                // this container.
                if (this.components != null)
				{
					this.components.Dispose();
				}
            }

			base.Dispose(disposing);
        }
		#endregion
		
		#region Utility functions...

		#region Dock Code

		/// <summary>
		/// Raises an event when docking library finishes animating hidden tabs
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void dockingManager_AutoHideAnimationStop(object sender, AutoHideAnimationEventArgs arg)
		{
			// Only panels auto-hidden on the top border are handled; one that ends with a positive
			// height is activated, so a freshly slid-open panel gets focus.
			if (arg.DockBorder == DockStyle.Top)
			{
				int hght = arg.Control.Size.Height;
				if (hght > 0)
				{
					this.dockingManager.ActivateControl(arg.Control);
				}
			}
		}

		/// <summary>
		/// Handles the dock context menu event raised when the right mouse menu is open
		/// removes all options to dock, tab, or float. Only size - auto hide - move are available
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnDockContextMenu(object sender, DockContextMenuEventArgs arg)
		{
			foreach (BarItem item in arg.ContextMenu.ParentBarItem.Items)
			{
				// Matching is case-insensitive on displayed text, including the "&" mnemonic in
				// "Doc&kable"; an item whose text is changed will not be hidden.
				if (StringEval.ContainsNoCase(item.Text, "Tabbed") || StringEval.ContainsNoCase(item.Text, "Floating") || StringEval.ContainsNoCase(item.Text, "Doc&kable"))
				{
					item.Visible = false;
				}
			}			
		}

		/// <summary>
		/// Restricts view windows from docking on the MainForm
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnDockAllowEvent(object sender, DockAllowEventArgs arg)
		{
			// Only drops onto the main form itself are checked; tabbed or floating targets there
			// are cancelled and docked styles are allowed.
			if (arg.TargetControl is MainForm)
			{
				if (arg.DockStyle == DockingStyle.Tabbed || arg.DockStyle == DockingStyle.Floating )
				{
					arg.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Raises an event when dragging a window after dragging opertion has stoped,
		/// also stops the Docking Help Splash TimerInterval
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDockingManagerDragStop(object sender, EventArgs e)
		{
			if (PrivaLiaAppClient.UISettings.ShowDockingManagerHelp)
			{
				// Hides the splash only when the help feature is on and the splash is showing.
				if (this.dockingHelp.IsShowing())
				{
					this.dockingHelp.HideSplash();
				}
			}
		}

		/// <summary>
		/// Raises an event when dragging a window (before dragop starts)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDockingManagerDragStart(object sender, EventArgs e)
		{
			if (PrivaLiaAppClient.UISettings.ShowDockingManagerHelp)
			{
				// A splash still up from an earlier drag is hidden before a new one is shown.
				if (dockingHelp.IsShowing())
				{
					dockingHelp.HideSplash();
				}
				dockingHelp.ShowHelp();	
			}
		}

		/// <summary>
		/// Raises an event for each window when user attempts to drag/reposition window
		/// Does not allow the catalog or help panels to get dragged unless they have
		/// been given permissions to get repositioned
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnDockingManagerDragAllow(object sender, DragAllowEventArgs arg)
		{
			Control control = arg.Control;
			// The catalog is blocked unless MoveableAppCatalog is set, and any HelpPanel control
			// unless MoveableHelpPanel is set; all other panels drag freely.
			if ((control is UI.AppClientCatalogUI.AppClientTreeView && !PrivaLiaAppClient.UISettings.MoveableAppCatalog) || (control is UI.Help.HelpPanel && !PrivaLiaAppClient.UISettings.MoveableHelpPanel))
			{
				arg.Cancel = true; // don't drag
			}
		}

		/// <summary>
		/// Raises an event when providing graphics to the window dragger, changes the caption window and
		/// color for the active window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnDockingManagerProvideGraphicsItems(object sender, ProvideGraphicsItemsEventArgs arg)
		{
			// Active caption
			if (arg.IsActiveCaption)
			{
				Rectangle rect = arg.CaptionBounds;
				// LinearGradientBrush throws on a zero-width or zero-height rectangle, so empty
				// caption bounds keep the default background.
				if (rect.Width > 0)
				{
					if (arg.CaptionBounds.Height > 0)
					{
						// A 90-degree angle makes the gradient run top to bottom, from sky blue to
						// dark blue.
						LinearGradientBrush brush = new LinearGradientBrush(arg.CaptionBounds, Color.SkyBlue, Color.DarkBlue, 90, true);
						brush.Blend = GraphicsUtil.DefaultBlend;
						arg.CaptionBackground = brush;
					}
				}
			}
		}
		#endregion
		#region Dock and Animation Event Handlers		

		/// <summary>
		/// On docking manager of the window become visible (after the user clicks)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnDockVisibilityChanged(object sender, DockVisibilityChangedEventArgs arg)
		{
		}

		/// <summary>
		/// called to set focus on main form - which also closes any menus, thus signifying
		/// to the menu bar that the menu was deselected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void OnSetMainFormFocus
			(object sender, System.EventArgs args)
		{
			// Collapses any slid-out auto-hidden panel before focusing the menu strip.
			this.dockingManager.HideAutoHiddenControl();
			if (this.mainMenu != null)
			{
				this.mainMenu.Focus();
			}
		}
		#endregion
		#endregion

		#region Setup by engine during runtime
		
		//data status
		public void OnTrackDataStatus(object sender, AppUICommon.EventArgs.DataStatusEventArgs e)
		{
			// Shows the data controller's status message in the status bar's indicator area.
			this.statusBar.SetIndicatorMessage(e.Message);
		}

		//Detect Dirty EditState
		public void OnUpdateChangeDataStatus(object sender, System.EventArgs e)
		{
		}

		//UISettings
		public void OnUpdateUISettings(object sender, AppUICommon.EventArgs.UISettingsEventArgs e)
		{
			// Each handled hint reads the current UI setting; break and return both end the method
			// here, and hints with no case here change nothing.
			switch (e.Hint)
			{
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.Menubar:
					this.ShowMenu(PrivaLiaAppClient.UISettings.ShowMenubar);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.Toolbar:
					this.ShowToolbar(PrivaLiaAppClient.UISettings.ShowToolbar);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.Statusbar:
					this.ShowStatusbar(PrivaLiaAppClient.UISettings.ShowStatusbar);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.AppCatalog:
					// Catalog docking is reapplied from current settings rather than toggled.
					this.appTreeView.SetDocking(this.dockingManager);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.ShowContextPanel:
					this.ToggleDataContextPanel(true);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.AddBookmarkDialog:
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.HelpPanel:
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.UpdateDataContext:
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.All:
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.AreaLockData:
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.AutoCommit:
					// Auto commit settings changed: the timer and subscriptions are rebuilt from
					// the new preferences.
					this.InitializeAutoCommit();
					break;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.ShowTechnicalHelpPanel:
					this.dockingManager.SetDockVisibility(this.technicalHelpPanel, PrivaLiaAppClient.UISettings.ShowTechnicalHelpPanel);
					return;
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.ExcludeTemporaryListFindList:
					break; 
				case AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.ShowDiagnosticsPanel:
					this.dockingManager.SetDockVisibility(this.diagnosticsPanel, PrivaLiaAppClient.UISettings.ShowDiagnosticsPanel);
					return;
				default:
					return;
			}
		}

		public void OnUpdateHelp(object sender, Utility.EventArgs.UpdateHelpEventArgs args)
		{
			// While locked, both help panels keep their content; the technical panel updates only
			// when it is enabled in settings.
			if (!this.helpPanelLocked)
			{
				this.helpPanel.OnUpdateHelp(sender, args);
				
				if (PrivaLiaAppClient.UISettings.ShowTechnicalHelpPanel)
				{
					this.technicalHelpPanel.OnUpdateHelp(sender, args);
				}
			}
		}

		//called after a completion of an activity ie: search, open, add, edit
		public void OnUIActivityCompleted(object sender, System.EventArgs args)
		{
			if (this.onUIActivityCompleted != null)
			{
				// Handlers receive this form as sender, not the original sender.
				this.onUIActivityCompleted(this, args);
			}
		}

		private void OnDisposed(object sender, EventArgs e)
		{
		}

		#endregion

		#region Dynamic Menu's

		/// <summary>
		/// Creates the dynamic menu items.
		/// </summary>
		private void CreateDynamicMenuItemsWindows()
		{
			// Each item is inserted at index 0, so the last added ends up on top: binders B1 then
			// B2 give [B2, B1, maximize]. Snapshots, added last, end up above the search and list
			// items, which sit above the binders.
			foreach (Binder binder in AppClientBinderController.BinderList.Values)
			{
				ShowBinderAction binderAction = new ShowBinderAction(AppClientBinderController, binder.CVBinder);				
				binderAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;
                ToolStripMenuItemCV menuItem = new ToolStripMenuItemCV(binderAction);				
                menuItem.WasDynamicallyInserted = true;                
                this.windowParentBarItem.DropDownItems.Insert(0, menuItem);                
			}

			foreach (DB.Core.DBNavItem dbNavItem in AppClientDataController.DBNavItemCollection)
			{
				// Inactive navigation items are skipped, and only searches and list tables produce
				// an action.
				if (dbNavItem.IsActive)
				{
					BaseAction action = null;

					if (dbNavItem is DB.Core.DBSearch)
					{
						action = new OpenSearchAction(AppClientDataController, dbNavItem as DB.Core.DBSearch);										
					}
					else if (dbNavItem is DB.Core.DBListTable)
					{
						action = new OpenListAction(AppClientDataController, dbNavItem as DB.Core.DBListTable);										
					}

					if (action != null)
					{
                        action.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;
                        ToolStripMenuItemCV menuItem = new ToolStripMenuItemCV(action);                                         
                        menuItem.WasDynamicallyInserted = true;
                        this.windowParentBarItem.DropDownItems.Insert(0, menuItem);                        
					}
				}
			}
			foreach (PrivaLia.Application.Navigation.CVSnapshot snapshot in AppClientBinderController.SnapshotList.Values)
			{
                LoadSnapshotAction snapshotAction = new LoadSnapshotAction(AppClientBinderController, snapshot);                
                snapshotAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;
                ToolStripMenuItemCV menuItem = new ToolStripMenuItemCV(snapshotAction);                				
                menuItem.WasDynamicallyInserted = true;
                this.windowParentBarItem.DropDownItems.Insert(0, menuItem);                
            }
		}

		/// <summary>
		/// Recreates a Navigation dynamic menu that depends on last dynamically viewed item
		/// </summary>
		private void CreateDynamicMenuItemsNav()
		{
			// Items are added only when the active Sheet has a focused IBindable control.
			Sheet sheet = GetActiveSheet() as Sheet;
			if (sheet != null)
			{
				System.Windows.Forms.Control control = sheet.GetFocusedControl();
				if ((control != null) && (control is IBindable))
				{
					IBindable bindControl = control as IBindable;
					FieldSearchAction fieldSearch = new FieldSearchAction(AppClientDataController, bindControl);                    
                    fieldSearch.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;

                    CreateNewCriteriaAction newCritera = new CreateNewCriteriaAction(AppClientDataController, bindControl);                    
                    newCritera.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;

                    ToolStripMenuItemCV menuItemFieldSearch = new ToolStripMenuItemCV(fieldSearch);
                    ToolStripMenuItemCV menuItemNewCriteria = new ToolStripMenuItemCV(newCritera);

                    menuItemFieldSearch.WasDynamicallyInserted = true;
                    menuItemNewCriteria.WasDynamicallyInserted = true;

					// State is evaluated before the items are shown.
					menuItemFieldSearch.DetermineState();
					menuItemNewCriteria.DetermineState();

					this.navParentBarItem.DropDownItems.Add(menuItemFieldSearch);
					this.navParentBarItem.DropDownItems.Add(menuItemNewCriteria);

					// Recorded after the two fixed field items, so it marks where search items
					// begin.
					int searchItemsStartIndex = this.navParentBarItem.DropDownItems.Count;

					// add "Field"."Criteria" Search Menu Items
					foreach (DB.Core.DBNavItem navItem in sheet.DBNavItemCollection)
					{
						if (navItem is DB.Core.DBSearch)
						{
							DB.Core.DBSearch dbSearch = navItem as DB.Core.DBSearch;
							// Only searches that use the focused control's table and field get a
							// menu item.
							if (dbSearch.UsesTableField(bindControl.TableName, bindControl.FieldName))
							{
								OpenSearchAction openSearchAction = new OpenSearchAction(this.AppClientDataController, dbSearch);                                
                                openSearchAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;

                                DataSearchAction dataSearchAction = new DataSearchAction(AppClientDataController, dbSearch);                                
                                dataSearchAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;

                                BaseAction[] actions = { openSearchAction, dataSearchAction };

                                ToolStripMenuItemCV menuItem = new ToolStripMenuItemCV(1, actions);

                                menuItem.WasDynamicallyInserted = true;

								menuItem.DetermineState();

								this.navParentBarItem.DropDownItems.Add(menuItem);
							}
						}
					}

					// The separator goes in only when at least one search item was added after the
					// recorded index.
					if (searchItemsStartIndex < navParentBarItem.DropDownItems.Count)
					{
						navParentBarItem.DropDownItems.Insert(searchItemsStartIndex, new ToolStripSeparatorCV(true));
					}
				}
			}
		}

		/// <summary>
		/// Recreates the Data dynamic menu items for the active sheet
		/// </summary>
		private void CreateDynamicMenuItemsData()
		{
			Sheet sheet = GetActiveSheet() as Sheet;
			if (sheet != null)
			{
				// The sheet's own menu lists become the children of the add and delete parents.
				this.addRecordsParentItem.DropDownItems.AddRange(sheet.AddRecordsMenuList.ToArray());
				this.deleteRecordsParentItem.DropDownItems.AddRange(sheet.DeleteRecordsMenuList.ToArray());

				// Add Copy To List option if focused control is bindable.
				IBindable control = GetCurrentIBindableControl();
				if (control != null)
				{
					// Copy-to-list entries are offered only when the focused table allows delete,
					// cut or copy.
					if (PrivaLiaAppClient.AppClientDataController.CanDeleteCutCopyRecord(control.TableName))
					{
						string tableName = control.TableName;
						// Parent lists come from the table's parent in the schema; each parent
						// list gets a plain copy item and a copy-with-children item.
						string parentTableName = DB.Schema.SchemaManager.Schema.GetParentTableName(tableName);
						// Copy Record to List - There should only be one
						List<string> parentLists = this.AppClientDataController.GetRelatedLists(parentTableName);
						foreach (string listLabel in parentLists)
						{
							CopyRecordToListAction copyToListAction = new CopyRecordToListAction(this.AppClientDataController, listLabel, tableName);
                            ToolStripMenuItemCV item = new ToolStripMenuItemCV(copyToListAction);														
							
							CopyRecordWithChildrenToListAction copyWithChildrenToListAction = new CopyRecordWithChildrenToListAction(this.AppClientDataController, listLabel, tableName);
							ToolStripMenuItemCV item2 = new ToolStripMenuItemCV(copyWithChildrenToListAction);														
														
							item.WasDynamicallyInserted = true;
							item2.WasDynamicallyInserted = true;
							this.copyToListParentItem.DropDownItems.Add(item);
							this.copyToListParentItem.DropDownItems.Add(item2);
						}
						
						//Copy Child Records to List - there can be more than one
						List<string> childrenLists = this.AppClientDataController.GetRelatedLists(tableName);
						foreach (string listLabel in childrenLists)
						{
							CopyChildRecordsToListAction copyChildRecordsToListAction = new CopyChildRecordsToListAction(this.AppClientDataController, listLabel, tableName);
                            ToolStripMenuItemCV item = new ToolStripMenuItemCV(copyChildRecordsToListAction);														
							item.WasDynamicallyInserted = true;
							this.copyToListParentItem.DropDownItems.Add(item);
						}
					}			
				}
			}
			
			// Computed even with no active sheet, so the parents reflect whatever children they
			// hold at this point.
			this.copyToListParentItem.Enabled = (this.copyToListParentItem.DropDownItems.Count > 0);
			this.copyToListParentItem.Visible = (this.copyToListParentItem.DropDownItems.Count > 0);

			this.addRecordsParentItem.Enabled = (this.addRecordsParentItem.DropDownItems.Count > 0);
			this.deleteRecordsParentItem.Enabled = (this.deleteRecordsParentItem.DropDownItems.Count > 0);

		}

		/// <summary>
		/// Raised when in Nav menu mode , peforms actions on popup open event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPopupWindowMenu(object sender, EventArgs e)
		{
			// The sender decides which builder runs; Edit shares this handler but matches none of
			// the three cases.
			if (sender.Equals(this.windowParentBarItem))
			{
				this.CreateDynamicMenuItemsWindows();
			}
			else if (sender.Equals(this.dataParentBarItem))
			{
				this.CreateDynamicMenuItemsData();
			}
			else if (sender.Equals(this.navParentBarItem))
			{
				this.CreateDynamicMenuItemsNav();
			}
        }

        public IBindable GetCurrentIBindableControl()
        {
            SheetBase sheet = GetActiveSheet();
            if (sheet != null)
            {
                // Null when there is no active sheet or the focused control is not IBindable.
                return sheet.GetFocusedControl() as IBindable;
            }

            return null;
        }

        private void OnPopupClosedWindowMenu(object sender, EventArgs e)
        {
            // All three menus are cleared whichever one closed, so items added on open never pile
            // up.
            RemoveDynamicMenuItems(this.windowParentBarItem);
			RemoveDynamicMenuItems(this.navParentBarItem);
			RemoveDynamicMenuItems(this.dataParentBarItem);		
		}

		/// <summary>
		/// Handler for removing menu items
		/// </summary>
		/// <param name="topLevelMenuItem">The main parent command item</param>
		private static  void RemoveDynamicMenuItems(ToolStripMenuItemCV topLevelMenuItem)
		{
			int index = 0;
			// The index advances only when an item is kept, because RemoveAt shifts later items
			// down. With [dynamic A, static B, dynamic separator]: A is removed at 0, B is kept,
			// the index moves to 1, and the separator is removed.
			while (index < topLevelMenuItem.DropDownItems.Count && topLevelMenuItem.DropDownItems.Count > 0)
			{
				ToolStripItem item = topLevelMenuItem.DropDownItems[index];
				if (item is ToolStripMenuItemCV)
				{
					ToolStripMenuItemCV menuitem = item as ToolStripMenuItemCV;
					// Recursion first clears dynamic children inside static submenus such as Copy
					// To List.
					RemoveDynamicMenuItems(menuitem);
					if (menuitem.WasDynamicallyInserted)
					{
						topLevelMenuItem.DropDownItems.RemoveAt(index);
					}
					else
					{
						index++;
					}
				}	
				else if (item is ToolStripSeparatorCV && (item as ToolStripSeparatorCV).WasDynamicallyInserted)
				{
					topLevelMenuItem.DropDownItems.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
		}

		#endregion

		#region Private functions...

		/// <summary>
		/// This event permits the program to set the opening and closing interval of the docked windows
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnAutoHideAnimationStop(object sender, AutoHideAnimationEventArgs arg)
		{
			// Alternates between the two delays after each auto-hide animation, one value for
			// opening and the other for closing.
			dockingManager.AutoHideInterval = dockingManager.AutoHideInterval == DelayToOpen ? DelayToClose : DelayToOpen;
		}

		/// <summary>
		/// Called when a control for the application needs to get fetch data to display
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFetchingDataSearch(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Each progress handler sets a fixed resource message; OnFetchingDataCompleted clears
			// it.
			this.StatusBar.SetIndicatorMessage(Resource.String("MainForm.FetchData.Search"));
		}

		/// <summary>
		/// Called when commiting data
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFetchingDataCommit(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			this.StatusBar.SetIndicatorMessage(Resource.String("MainForm.FetchData.Commit"));
		}

		/// <summary>
		/// Called when filling data for data controls
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFetchingDataFill(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			this.StatusBar.SetIndicatorMessage(Resource.String("MainForm.FetchData.Fill"));
		}

		/// <summary>
		/// Called when searching in the background
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFetchingDataBackground(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			this.StatusBar.SetIndicatorMessage(Resource.String("MainForm.FetchData.SearchBackground"));
		}

		/// <summary>
		/// Called when search, commit, or fill is completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFetchingDataCompleted(object sender, System.EventArgs e)
		{
			this.StatusBar.ClearIndicatorMessage();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Copy Active Control Data
			if ((ModifierKeys & Keys.Alt) == Keys.Alt)
			{
				// Alt+Shift+C copies context to the clipboard with empty arguments and leaves
				// e.Handled unchanged.
				if (e.Shift && e.KeyCode == Keys.C)
				{
					PrivaLiaAppClient.CopyContextToClipboard(string.Empty, string.Empty);
				}
				else
				{
					string focusedTableName = GetCurrentFocusedTable();
					BaseAction action = null;
					// With no focused table no action is made, but the key is still marked handled
					// below.
					if (StringEval.HasValue(focusedTableName))
					{
						if ((int)e.KeyCode == AddRecordKey)
						{
							action = new AddRecordAction(AppClientDataController, focusedTableName);
						}
						else if ((int)e.KeyCode == DelRecordKey)
						{
							action = new DeleteRecordAction(AppClientDataController, focusedTableName);
						}

						if (action != null)
						{
							action.Invoke();
						}
					}

					// Every Alt combination other than Alt+Shift+C is marked handled, whether or
					// not an action ran.
					e.Handled = true;
				}
			}

			// Restore helpPanel when F1 pressed
			if (e.KeyCode == Keys.F1 && dockingManager.GetAutoHideMode(this.helpPanel))
			{
				dockingManager.SetAutoHideMode(this.helpPanel, false);
			}
		}
		#endregion

		#region Event Handlers for operations by UI and/or engine
		#region EVENT HANDLERS	

        private void OnLoad(object sender, EventArgs e)
		{
			try
			{
				// The application layout is loaded before any startup sheet opens.
				PrivaLiaAppClient.LoadApplicationLayout();

				if (CVTracer.Enabled)
				{
					Notification nf = new Notification();
					nf.ShowNotification("Diagnostic Tracing Enabled");
				}
				this.OpenStartupSheet();
			}
			catch (Exception ex)
			{
				// Load failures are logged and not rethrown, so the form still appears.
				AppClientInstrumentor.AppClientMessages.Error(ex);
			}
		}

		private void OpenStartupSheet()
		{
			if (string.IsNullOrEmpty(InitialBinder))
			{
				return;
			}
			if (string.IsNullOrEmpty(InitialSheet))
			{
				return;
			}
			// Opens the requested binder sheet through the express library, passing the optional
			// context table, field and value.
			CVEngine.Instance.ExpressLib.GoToSheet(InitialBinder, InitialSheet, InitialContextTable, InitialContextField, InitialContextFieldValue);
		}

        protected override void OnShown(EventArgs e)
        {
            try 
            {
                // Exceptions from Shown handlers are logged instead of propagating.
                base.OnShown(e);
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(ex);
            }
        }

		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{ 
		}

		#endregion
		#endregion

		/// <summary>
		/// Sets the sheet to be the current sheet viewable.
		/// </summary>
		/// <param name="sheet">The sheet.</param>
		public void SetCurrentSheet(Sheet sheet)
		{
			// This overload always updates the window title.
			this.SetCurrentSheet(sheet, true);
		}

		/// <summary>
		/// Sets the current sheet.
		/// </summary>
		/// <param name="sheet">The sheet.</param>
		/// <param name="setText">if set to <c>true</c> [set text].</param>
		public void SetCurrentSheet(SheetBase sheet, bool setText)
		{
			if (sheet != null)
			{
				// The binder controller receives a new CV sheet built from the given sheet.
				PrivaLiaAppClient.AppClientBinderController.CurrentSheet = sheet.CreateCVSheet();
				object snap = PrivaLiaAppClient.AppClientBinderController.SnapshotList[sheet.Name];
				// A CVSnapshot stored under the sheet's name becomes the current app item for both
				// controllers, and bookmark layout settings are rebuilt from the current layout
				// state.
				if (snap != null && snap is PrivaLia.Application.Navigation.CVSnapshot)
				{
					PrivaLiaAppClient.AppClientBinderController.SetCurrentAppItem(snap as PrivaLia.Application.Navigation.CVSnapshot);
					PrivaLiaAppClient.AppClientDataController.SetCurrentAppItem(snap as PrivaLia.Application.Navigation.CVSnapshot);

					//set the layout settings for a bookmark
					PrivaLiaAppClient.UISettings.BookmarkLayoutSettings = PrivaLiaAppClient.GetBookmarkLayoutSettings(PrivaLiaAppClient.UISettings.LayoutState);
				}

				// Initializes Related links in catalog.
				if (sheet is Sheet)
				{
					Sheet s = (Sheet)sheet;
					// Only full Sheet instances load related navigation into the catalog.
					this.appTreeView.LoadRelatedNavigation(s.DBNavItemCollection, s.RecommendedSearches, s.Name, s.RecordId);

					// Set Report
					ReportSheet rs = sheet as ReportSheet;
					// A report sheet also makes its report the current report.
					if(rs != null)
					{
						PrivaLiaAppClient.AppClientBinderController.CurrentReport = rs.Report;
					}
				
                    // Refreshes the data context tab only when it is subscribed.
                    if (this.onUpdateDataContextPanelEvent != null)
                    {
                        this.onUpdateDataContextPanelEvent(this, new AppUICommon.EventArgs.UISettingsEventArgs(AppUICommon.EventArgs.UISettingsEventArgs.UISettingsHint.UpdateDataContext));
                    }
				}

			}
			else
			{
				// A null sheet clears both current sheet and current report.
				PrivaLiaAppClient.AppClientBinderController.CurrentSheet = null;
				PrivaLiaAppClient.AppClientBinderController.CurrentReport = null;
			}

			if (setText)
			{
				// Title text comes from the binder controller after the sheet change.
				this.SetMainFormText(PrivaLiaAppClient.AppClientBinderController.GetFormatText());
			}
		}

		public void SetCurrentBinderSheet(Binder binder, SheetBase sheet, bool setText)
		{
			// Sheet is set first, including the title update, then the binder.
			this.SetCurrentSheet(sheet, setText);
			this.SetCurrentBinder(binder);
		}
		
		public void SetCurrentBinder(Binder binder)
		{
			// A null binder changes nothing and raises no event.
			if (binder != null)
			{
				PrivaLiaAppClient.AppClientBinderController.SetCurrentBinder(binder);
				if (this.onApplicationItemStatusEvent != null)
				{
					this.onApplicationItemStatusEvent(this, new AppUICommon.EventArgs.ApplicationItemStatusEventArgs(Utility.BinderManagementStatus.BinderOpened, binder.CVBinder));
				}
			}
		}
	}
}

using System;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the main window: its panels, the workspace and leaving the program. The window
	/// commands are virtual; the program overrides them for its main form.
	/// </summary>
	public abstract class MainFormController : BaseController
	{
		private BaseAction exitAction;
		private BaseAction toggleApplicationCatalogAction;
		private BaseAction toggleHelpPanelAction;
		private BaseAction toggleNavPanelAction;
		private BaseAction togglePendingDataAction;
		private BaseAction toggleMaximizeWorkspaceAction;
		private BaseAction helpOtherNoneAction;
		private BaseAction privaLiaWebSiteAction;
		private BaseAction privaLiaSupportSiteAction;

		#region Actions

		/// <summary>
		/// File > Exit: ExitApplication.
		/// </summary>
		public BaseAction ExitAction
		{
			get { return exitAction; }
		}

		/// <summary>
		/// Shows or hides the application catalog; checked while it is visible.
		/// </summary>
		public BaseAction ToggleApplicationCatalogAction
		{
			get { return toggleApplicationCatalogAction; }
		}

		/// <summary>
		/// Shows or hides the help panel; checked while it is visible.
		/// </summary>
		public BaseAction ToggleHelpPanelAction
		{
			get { return toggleHelpPanelAction; }
		}

		/// <summary>
		/// Shows or hides the navigation panel; checked while it is visible.
		/// </summary>
		public BaseAction ToggleNavPanelAction
		{
			get { return toggleNavPanelAction; }
		}

		/// <summary>
		/// Shows or hides the pending data tab; checked while it is visible.
		/// </summary>
		public BaseAction TogglePendingDataAction
		{
			get { return togglePendingDataAction; }
		}

		/// <summary>
		/// Maximizes or restores the workspace; checked while it is maximized.
		/// </summary>
		public BaseAction ToggleMaximizeWorkspaceAction
		{
			get { return toggleMaximizeWorkspaceAction; }
		}

		/// <summary>
		/// The "no further help" entry of the other-help menu: opens the help home page of that name.
		/// </summary>
		public BaseAction HelpOtherNoneAction
		{
			get { return helpOtherNoneAction; }
		}

		/// <summary>
		/// Opens the PrivaLia web site page of the help.
		/// </summary>
		public BaseAction PrivaLiaWebSiteAction
		{
			get { return privaLiaWebSiteAction; }
		}

		/// <summary>
		/// Opens the PrivaLia support site page of the help.
		/// </summary>
		public BaseAction PrivaLiaSupportSiteAction
		{
			get { return privaLiaSupportSiteAction; }
		}

		#endregion

		/// <summary>
		/// Creates the main window's actions.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			exitAction = new ControllerAction(this, ActionNameCategory.Exit, "Exit", ExitApplication);
			toggleApplicationCatalogAction = new ControllerAction(this, ActionNameCategory.ToggleApplicationCatalog, "Application Catalog",
				ToggleApplicationCatalog, null, () => ApplicationCatalogVisible);
			toggleHelpPanelAction = new ControllerAction(this, ActionNameCategory.ToggleHelpPanel, "Help Panel",
				ToggleHelpPanel, null, () => HelpPanelVisible);
			toggleNavPanelAction = new ControllerAction(this, ActionNameCategory.ToggleNavPanel, "Navigation Panel",
				ToggleNavigationPanel, null, () => NavPanelVisible);
			togglePendingDataAction = new ControllerAction(this, ActionNameCategory.TogglePendingData, "Pending Data",
				TogglePendingData, null, IsPendingDataTabVisible);
			toggleMaximizeWorkspaceAction = new ControllerAction(this, ActionNameCategory.ToggleMaximizeWorkspace, "Maximize Workspace",
				ToggleMaximizedWorkspace, null, IsWorkspaceMaximized);
			helpOtherNoneAction = new HelpPageAction(this, ActionNameCategory.HelpOtherNone, "None");
			privaLiaWebSiteAction = new HelpPageAction(this, ActionNameCategory.PrivaLiaWebSite, "PrivaLia Web Site");
			privaLiaSupportSiteAction = new HelpPageAction(this, ActionNameCategory.PrivaLiaSupportSite, "PrivaLia Support Site");

			Actions.AddRange(new BaseAction[]
			{
				exitAction, toggleApplicationCatalogAction, toggleHelpPanelAction, toggleNavPanelAction, togglePendingDataAction,
				toggleMaximizeWorkspaceAction, helpOtherNoneAction, privaLiaWebSiteAction, privaLiaSupportSiteAction
			});
		}

		/// <summary>
		/// Maximizes the workspace or restores it.
		/// </summary>
		public abstract void ToggleMaximizedWorkspace();

		/// <summary>
		/// Whether the workspace is maximized.
		/// </summary>
		public abstract bool IsWorkspaceMaximized();

		/// <summary>
		/// Leaves the program.
		/// </summary>
		public abstract void ExitApplication();

		/// <summary>
		/// Shows or hides the application catalog.
		/// </summary>
		public abstract void ToggleApplicationCatalog();

		/// <summary>
		/// Shows or hides the navigation panel.
		/// </summary>
		public abstract void ToggleNavigationPanel();

		/// <summary>
		/// Shows or hides the help panel.
		/// </summary>
		public abstract void ToggleHelpPanel();

		/// <summary>
		/// Shows the help panel and brings it to the front.
		/// </summary>
		public abstract void ActivateHelpPanel();

		/// <summary>
		/// Whether the navigation panel is visible.
		/// </summary>
		public abstract bool NavPanelVisible { get; }

		/// <summary>
		/// Whether the help panel is visible.
		/// </summary>
		public abstract bool HelpPanelVisible { get; }

		/// <summary>
		/// Whether the application catalog is visible.
		/// </summary>
		public abstract bool ApplicationCatalogVisible { get; }

		/// <summary>
		/// The title of the application catalog.
		/// </summary>
		public abstract string ApplicationCatalogName { get; }

		/// <summary>
		/// Shows or hides the pending data tab.
		/// </summary>
		public abstract void TogglePendingData();

		/// <summary>
		/// Opens the dashboard manager.
		/// </summary>
		public abstract void ShowDashboardManager();

		/// <summary>
		/// Whether the pending data tab is visible.
		/// </summary>
		public abstract bool IsPendingDataTabVisible();
	}
}

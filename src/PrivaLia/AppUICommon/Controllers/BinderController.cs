using PrivaLia.AppSpec;
using PrivaLia.AppSpec.EventArguments;
using PrivaLia.AppSpec.Reports;
using PrivaLia.Application.Binders;
using PrivaLia.Application.Navigation;
using PrivaLia.Application.Reports;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Framework;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.BinderActions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB.Core;
using PrivaLia.Utility;
using System;
using System.Collections.Generic;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the binders: the binder, sheet, bookmark and report the user works on, the
	/// application catalog's items, and the binder, bookmark, report and print actions. Opening,
	/// showing and closing binders is the program's: it implements the abstract members.
	/// </summary>
	public abstract class BinderController : BaseController
	{
		/// <summary>
		/// Record id of the dashboard binder.
		/// </summary>
		public const long DashboardBinderId = -20;

		/// <summary>
		/// Record id of the user administration (system configuration) binder.
		/// </summary>
		public const long UserAdminBinderId = -2;

		/// <summary>
		/// Record id of the rules binder.
		/// </summary>
		public const long RulesBinderId = -3;

		private readonly ApplicationItemCollection applicationItems = new ApplicationItemCollection();
		private readonly DashboardBinder dashboardBinder = new DashboardBinder();
		private readonly CVBinder userAdminBinder = new CVBinder(UserAdminBinderId, "User Administration", "UserAdministration");
		private readonly CVBinder rulesBinder = new CVBinder(RulesBinderId, "Rules", "Rules");
		private OpenBinderNewWindowAction openBinderNewWindowAction;
		private BaseAction openBinderAction;
		private BaseAction openBinderSpecificWindowAction;
		private BaseAction openDashboardBinderAction;
		private BaseAction openSysConfigBinderAction;
		private BaseAction showBinderAction;
		private BaseAction closeBinderAction;
		private BaseAction closeAllAction;
		private BaseAction closeAllButCurrentBinderAction;
		private BaseAction createSnapshotAction;
		private BaseAction loadSnapshotAction;
		private BaseAction closeSnapshotAction;
		private BaseAction deleteSnapshotAction;
		private BaseAction deleteReportAction;
		private BaseAction shareReportAction;
		private BaseAction printAction;
		private BaseAction printAllAction;
		private BaseAction printBlankAction;
		private BaseAction printBlankAllAction;
		private BaseAction printPreviewAction;
		private BaseAction printPreviewBlankAction;
		private BaseAction printSetupAction;
		private BaseAction pageSetupAction;
		private BaseAction resetPageSettingsAction;

		#region State

		/// <summary>
		/// The binder the user works on.
		/// </summary>
		public CVBinder CurrentBinder { get; set; }

		/// <summary>
		/// The sheet the user works on.
		/// </summary>
		public CVSheet CurrentSheet { get; set; }

		/// <summary>
		/// The bookmark (snapshot) the user works on.
		/// </summary>
		public CVSnapshot CurrentSnapshot { get; set; }

		/// <summary>
		/// The report of the active report sheet.
		/// </summary>
		public CVReport CurrentReport { get; set; }

		/// <summary>
		/// True while binders are being closed.
		/// </summary>
		public bool IsClosing { get; set; }

		/// <summary>
		/// Prints the active sheet.
		/// </summary>
		public AppPrintManager PrintManager { get; set; }

		/// <summary>
		/// The application catalog's catalog groups and binders.
		/// </summary>
		public ApplicationItemCollection ApplicationItems
		{
			get { return applicationItems; }
		}

		/// <summary>
		/// The dashboard binder (record id -20).
		/// </summary>
		public DashboardBinder DashboardBinder
		{
			get { return dashboardBinder; }
		}

		/// <summary>
		/// The user administration binder (record id -2) of the "Configuration" catalog.
		/// </summary>
		public CVBinder UserAdminBinder
		{
			get { return userAdminBinder; }
		}

		/// <summary>
		/// The rules binder (record id -3) of the "Configuration" catalog.
		/// </summary>
		public CVBinder RulesBinder
		{
			get { return rulesBinder; }
		}

		/// <summary>
		/// The catalog groups of the application catalog.
		/// </summary>
		public List<CVCatalogGroup> GetAllCatalogs()
		{
			return new List<CVCatalogGroup>(applicationItems.Catalogs);
		}

		#endregion

		#region Actions

		/// <summary>
		/// Opens the current binder in a window of its own.
		/// </summary>
		public virtual OpenBinderNewWindowAction OpenBinderNewWindowAction
		{
			get { return openBinderNewWindowAction; }
		}

		/// <summary>
		/// Opens the current binder in the main window (OpenBinder).
		/// </summary>
		public BaseAction OpenBinderAction
		{
			get { return openBinderAction; }
		}

		/// <summary>
		/// Opens the current binder in the window it was dropped on (LoadInExisting).
		/// </summary>
		public BaseAction OpenBinderSpecificWindowAction
		{
			get { return openBinderSpecificWindowAction; }
		}

		/// <summary>
		/// Opens the dashboard binder.
		/// </summary>
		public BaseAction OpenDashboardBinderAction
		{
			get { return openDashboardBinderAction; }
		}

		/// <summary>
		/// Opens the user administration (system configuration) binder.
		/// </summary>
		public BaseAction OpenSysConfigBinderAction
		{
			get { return openSysConfigBinderAction; }
		}

		/// <summary>
		/// Brings the current binder to the front.
		/// </summary>
		public BaseAction ShowBinderAction
		{
			get { return showBinderAction; }
		}

		/// <summary>
		/// Closes the current binder.
		/// </summary>
		public BaseAction CloseBinderAction
		{
			get { return closeBinderAction; }
		}

		/// <summary>
		/// Closes every binder.
		/// </summary>
		public BaseAction CloseAllAction
		{
			get { return closeAllAction; }
		}

		/// <summary>
		/// Closes every binder but the current one.
		/// </summary>
		public BaseAction CloseAllButCurrentBinderAction
		{
			get { return closeAllButCurrentBinderAction; }
		}

		/// <summary>
		/// Bookmarks the current sheet.
		/// </summary>
		public BaseAction CreateSnapshotAction
		{
			get { return createSnapshotAction; }
		}

		/// <summary>
		/// Opens the current bookmark.
		/// </summary>
		public BaseAction LoadSnapshotAction
		{
			get { return loadSnapshotAction; }
		}

		/// <summary>
		/// Closes the current bookmark.
		/// </summary>
		public BaseAction CloseSnapshotAction
		{
			get { return closeSnapshotAction; }
		}

		/// <summary>
		/// Deletes the current bookmark.
		/// </summary>
		public BaseAction DeleteSnapshotAction
		{
			get { return deleteSnapshotAction; }
		}

		/// <summary>
		/// Deletes the current desktop report from the repository.
		/// </summary>
		public BaseAction DeleteReportAction
		{
			get { return deleteReportAction; }
		}

		/// <summary>
		/// Shares the current desktop report with other users.
		/// </summary>
		public BaseAction ShareReportAction
		{
			get { return shareReportAction; }
		}

		/// <summary>
		/// Prints the active sheet.
		/// </summary>
		public BaseAction PrintAction
		{
			get { return printAction; }
		}

		/// <summary>
		/// Prints every sheet of the current binder.
		/// </summary>
		public BaseAction PrintAllAction
		{
			get { return printAllAction; }
		}

		/// <summary>
		/// Prints the active sheet without data.
		/// </summary>
		public BaseAction PrintBlankAction
		{
			get { return printBlankAction; }
		}

		/// <summary>
		/// Prints every sheet of the current binder without data.
		/// </summary>
		public BaseAction PrintBlankAllAction
		{
			get { return printBlankAllAction; }
		}

		/// <summary>
		/// Previews the print of the active sheet.
		/// </summary>
		public BaseAction PrintPreviewAction
		{
			get { return printPreviewAction; }
		}

		/// <summary>
		/// Previews the print of the active sheet without data.
		/// </summary>
		public BaseAction PrintPreviewBlankAction
		{
			get { return printPreviewBlankAction; }
		}

		/// <summary>
		/// Chooses the printer.
		/// </summary>
		public BaseAction PrintSetupAction
		{
			get { return printSetupAction; }
		}

		/// <summary>
		/// Sets up the printed page.
		/// </summary>
		public BaseAction PageSetupAction
		{
			get { return pageSetupAction; }
		}

		/// <summary>
		/// Resets the page settings.
		/// </summary>
		public BaseAction ResetPageSettingsAction
		{
			get { return resetPageSettingsAction; }
		}

		#endregion

		/// <summary>
		/// Creates the binder, bookmark, report and print actions.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			openBinderNewWindowAction = new OpenBinderNewWindowAction(this);
			openBinderAction = new ControllerAction(this, ActionNameCategory.OpenBinder, "Open",
				() => LoadCurrentBinder(BinderManagementStatus.OpenBinder), () => CurrentBinder != null);
			openBinderSpecificWindowAction = new ControllerAction(this, ActionNameCategory.OpenBinderSpecificWindow, "Open In This Window",
				() => LoadCurrentBinder(BinderManagementStatus.LoadInExisting), () => CurrentBinder != null);
			openDashboardBinderAction = new ControllerAction(this, ActionNameCategory.OpenDashboardBinder, "Dashboard",
				OpenDashboardBinder, null, IsDashboardVisible);
			openSysConfigBinderAction = new ControllerAction(this, ActionNameCategory.OpenSysConfigBinder, "System Configuration",
				OpenSysConfigBinder, CanReadUserAdminBinder, null, CanReadUserAdminBinder);
			showBinderAction = new ControllerAction(this, ActionNameCategory.ShowBinder, "Show",
				ShowCurrentBinder, () => CurrentBinder != null);
			closeBinderAction = new ControllerAction(this, ActionNameCategory.CloseBinder, "Close",
				() => UnloadCurrentBinder(), IsCurrentBinderLoaded);
			closeAllAction = new ControllerAction(this, ActionNameCategory.CloseAll, "Close All",
				() => CloseAllBinders(), HasDisplayedBinders);
			closeAllButCurrentBinderAction = new ControllerAction(this, ActionNameCategory.CloseAllButCurrentBinder, "Close All But Current",
				() => CloseAllButCurrentBinder(), () => NumberLoadedBinders() > 1);
			createSnapshotAction = new ControllerAction(this, ActionNameCategory.CreateSnapshot, "Bookmark",
				() => CreateSnapshot(null), () => CurrentSheet != null);
			loadSnapshotAction = new ControllerAction(this, ActionNameCategory.LoadSnapshot, "Open Bookmark",
				LoadSnapshot, () => CurrentSnapshot != null);
			closeSnapshotAction = new ControllerAction(this, ActionNameCategory.CloseSnapshot, "Close Bookmark",
				CloseSnapshot, () => CurrentApplicationItem is CVSnapshot && IsCurrentSnapshotLoaded());
			deleteSnapshotAction = new ControllerAction(this, ActionNameCategory.DeleteSnapshot, "Delete Bookmark",
				DeleteSnapshot, () => CurrentApplicationItem is CVSnapshot);
			deleteReportAction = new ControllerAction(this, ActionNameCategory.DeleteReport, "Delete Report",
				DeleteCurrentDesktopReport, () => CurrentBinder is DesktopReportBinder);
			shareReportAction = new ControllerAction(this, ActionNameCategory.ShareReport, "Share Report",
				ShareCurrentDesktopReport, () => CurrentBinder is DesktopReportBinder);
			printAction = new ControllerAction(this, ActionNameCategory.Print, "Print",
				() => PrintManager.Print(), CanPrint);
			printAllAction = new ControllerAction(this, ActionNameCategory.PrintAll, "Print All",
				() => PrintManager.PrintAll(), CanPrint);
			printBlankAction = new ControllerAction(this, ActionNameCategory.PrintBlank, "Print Blank",
				() => PrintManager.Print(false, true, false), CanPrint);
			printBlankAllAction = new ControllerAction(this, ActionNameCategory.PrintBlankAll, "Print Blank All",
				() => PrintManager.Print(true, true, false), CanPrint);
			printPreviewAction = new ControllerAction(this, ActionNameCategory.PrintPreview, "Print Preview",
				() => PrintManager.Print(false, false, true), CanPrint);
			printPreviewBlankAction = new ControllerAction(this, ActionNameCategory.PrintPreviewBlank, "Print Preview Blank",
				() => PrintManager.Print(false, true, true), CanPrint);
			printSetupAction = new ControllerAction(this, ActionNameCategory.PrintSetup, "Print Setup...",
				() => PrintManager.PrintSetup(), () => PrintManager != null);
			pageSetupAction = new ControllerAction(this, ActionNameCategory.PageSetup, "Page Setup...",
				() => PrintManager.PageSetup(), CanPrint);
			resetPageSettingsAction = new ControllerAction(this, ActionNameCategory.ResetPageSettings, "Reset Page Settings",
				() => PrintManager.ResetPageSettings(), CanPrint);

			Actions.AddRange(new BaseAction[]
			{
				openBinderNewWindowAction, openBinderAction, openBinderSpecificWindowAction, openDashboardBinderAction,
				openSysConfigBinderAction, showBinderAction, closeBinderAction, closeAllAction, closeAllButCurrentBinderAction,
				createSnapshotAction, loadSnapshotAction, closeSnapshotAction, deleteSnapshotAction, deleteReportAction,
				shareReportAction, printAction, printAllAction, printBlankAction, printBlankAllAction, printPreviewAction,
				printPreviewBlankAction, printSetupAction, pageSetupAction, resetPageSettingsAction
			});
		}

		/// <summary>
		/// Opens the current binder the given way, on the current sheet when it is one of the binder's
		/// own (a sheet chosen in the catalog).
		/// </summary>
		public void LoadCurrentBinder(BinderManagementStatus status)
		{
			bool catalogSheet = CurrentBinder != null && CurrentSheet != null && CurrentBinder.SheetList.Contains(CurrentSheet);
			LoadCurrentBinder(status, catalogSheet ? CurrentSheet.ClassName : null, null);
		}

		/// <summary>
		/// Handles an expression's request to go to a sheet.
		/// </summary>
		public void OnLinkSheet(object sender, GoToSheetEventArgs e)
		{
			// The record (when named) becomes the context the binder opens with.
			SheetNavigation request = e.Navigation;
			DataSetCV contextDS = null;
			if (StringEval.HasValue(request.TableName) && StringEval.HasValue(request.FieldName) && StringEval.HasValue((string)request.Value))
			{
				contextDS = CVEngine.Instance.ContextEngine.UpdateRecordPosition(request.TableName, request.FieldName, (string)request.Value, true, true);
			}
			LinkSheet(request.BinderName, request.SheetName, GoToSheetEventArgs.PrintOption.DoNotPrint, contextDS, null, false);
		}

		/// <summary>
		/// Handles an expression's request to close the current binder.
		/// </summary>
		public void OnCloseBinder(object sender, System.EventArgs e)
		{
			if (CurrentBinder != null)
			{
				UnloadCurrentBinder();
			}
		}

		private void OpenDashboardBinder()
		{
			CVBinder binder = CurrentBinder;
			CurrentBinder = dashboardBinder;
			LoadCurrentBinder(BinderManagementStatus.OpenBinder);
			if (!IsDashboardVisible())
			{
				// refused (no right or licence): the binder worked on stays current
				CurrentBinder = binder;
			}
		}

		private void OpenSysConfigBinder()
		{
			CurrentBinder = userAdminBinder;
			LoadCurrentBinder(BinderManagementStatus.OpenBinder);
		}

		private bool CanReadUserAdminBinder()
		{
			return CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(UserAdminBinderId).CanRead;
		}

		private bool CanPrint()
		{
			return PrintManager != null && CurrentSheet != null;
		}

		private void ShareCurrentDesktopReport()
		{
			ReportSpec reportSpec = ((DesktopReportBinder)CurrentBinder).ReportSpec;
			reportSpec.IsShared = true;
			CVEngine.Instance.GetAppObjectProvider().Save(reportSpec, new AppSpecChangeInfo(CVEngine.Instance.CurrentUser.Name, "Sharing from Desktop"));
		}

		#region Binders (the program's)

		/// <summary>
		/// Hides the current binder.
		/// </summary>
		public abstract void HideCurrentBinder();

		/// <summary>
		/// Brings the current binder to the front.
		/// </summary>
		public abstract void ShowCurrentBinder();

		/// <summary>
		/// Whether any binder is loaded.
		/// </summary>
		public abstract bool HasLoadedBinders();

		/// <summary>
		/// Whether any binder (or bookmark) is shown.
		/// </summary>
		public abstract bool HasDisplayedBinders();

		/// <summary>
		/// Whether the sheet is the active sheet of a binder.
		/// </summary>
		public abstract bool IsActiveSheetInBinder(object sheet);

		/// <summary>
		/// Whether the active sheet is a report.
		/// </summary>
		public abstract bool CurrentSheetIsReport();

		/// <summary>
		/// Whether the active sheet is a map.
		/// </summary>
		public abstract bool CurrentSheetIsMap();

		/// <summary>
		/// Whether the current binder is loaded.
		/// </summary>
		public abstract bool IsCurrentBinderLoaded();

		/// <summary>
		/// Whether the current bookmark is open.
		/// </summary>
		public abstract bool IsCurrentSnapshotLoaded();

		/// <summary>
		/// Whether the current binder is shown.
		/// </summary>
		public abstract bool IsDisplayedInView();

		/// <summary>
		/// The report of that class, read again from the application assembly.
		/// </summary>
		public abstract CVReport ReloadReport(string reportClassName);

		/// <summary>
		/// Fills ApplicationItems with the catalog groups and binders the user may see.
		/// </summary>
		public abstract void InitApplicationItemList();

		/// <summary>
		/// The handler that shows help.
		/// </summary>
		public abstract UpdateHelpEventHandler UpdateHelpEventHandler { get; }

		/// <summary>
		/// Deletes the current desktop report from the repository.
		/// </summary>
		public abstract void DeleteCurrentDesktopReport();

		/// <summary>
		/// The handler told when a user activity has completed.
		/// </summary>
		public abstract UIActivityCompletedHandler UIActivityCompletedHandler { get; }

		/// <summary>
		/// Exports the current report in the format.
		/// </summary>
		public abstract void ExportReport(ReportExportType exportFormat);

		/// <summary>
		/// Whether the dashboard is shown.
		/// </summary>
		public abstract bool IsDashboardVisible();

		/// <summary>
		/// Adds the user administration binder to the catalog group.
		/// </summary>
		public abstract void AddSystemConfigBinder(CVCatalogGroup cvCatalogGroup);

		/// <summary>
		/// Adds the rules binder to the catalog group.
		/// </summary>
		public abstract void AddRulesBinder(CVCatalogGroup cvCatalogGroup);

		/// <summary>
		/// The number of loaded binders.
		/// </summary>
		public abstract int NumberLoadedBinders();

		/// <summary>
		/// Bookmarks the current sheet (under the name, or one the user gives).
		/// </summary>
		public abstract void CreateSnapshot(string customSnapShotName);

		/// <summary>
		/// Deletes the current bookmark.
		/// </summary>
		public abstract void DeleteSnapshot();

		/// <summary>
		/// Opens the current bookmark.
		/// </summary>
		public abstract void LoadSnapshot();

		/// <summary>
		/// Closes the current bookmark.
		/// </summary>
		public abstract void CloseSnapshot();

		/// <summary>
		/// Closes every bookmark.
		/// </summary>
		public abstract void CloseAllSnapshots();

		/// <summary>
		/// Opens the current binder the given way, on the sheet and with the context given.
		/// </summary>
		public abstract void LoadCurrentBinder(BinderManagementStatus status, string selectedSheet, DataSetCV contextDS);

		/// <summary>
		/// Goes to the sheet of the binder.
		/// </summary>
		public abstract void LinkSheet(string binderName, string sheetName, RuleTrigger ruleTrigger, bool commitData);

		/// <summary>
		/// Goes to the sheet of the binder.
		/// </summary>
		public abstract void LinkSheet(string binderName, string sheetName, GoToSheetEventArgs.PrintOption printOption, DataSetCV contextDS, RuleTrigger ruleTrigger, bool useModalWindow);

		/// <summary>
		/// Goes to the sheet of the binder, both given by class name.
		/// </summary>
		public abstract void LinkSheetByClassName(string binderName, string sheetName);

		/// <summary>
		/// Goes to the sheet of the binder.
		/// </summary>
		public abstract void LinkSheet(SheetNavigation sheetNavigation);

		/// <summary>
		/// Closes the current binder; false when it stayed open.
		/// </summary>
		public abstract bool UnloadCurrentBinder();

		/// <summary>
		/// Closes every binder; false when one stayed open.
		/// </summary>
		public abstract bool CloseAllBinders();

		/// <summary>
		/// Closes every binder but the current one; false when one stayed open.
		/// </summary>
		public abstract bool CloseAllButCurrentBinder();

		#endregion
	}
}

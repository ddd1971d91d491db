/*
 * Manages the MDI tab groups that host binder panels. It opens binders as tabbed forms and unloads
 * them, builds the single snapshot binder and its sheets, and shows a dashboard panel for the
 * dashboard record id. It also keeps the main form's current binder and sheet in step with tab and
 * sheet selection. Load, select and unload set a shared auto-commit state to BinderLoading so the
 * tab-change handlers skip their commit, and each path restores CommitOnLostFocus in a finally
 * block. Closing a panel runs through the binder controller's UnloadCurrentBinder, after
 * CurrentBinder is pointed at that panel's binder.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppSpec.Settings.BinderItems;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUIWinForm.Instrumentation;
using PrivaLia.AppUIWinForm.SheetComponents;
using PrivaLia.Application.Navigation;
using PrivaLia.DB.Core;
using PrivaLia.EventArguments;
using PrivaLia.Utility;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

#endregion

namespace PrivaLia.AppClient
{
    /// <summary>
    /// Tabbed manager for the app client. Every tab panel it creates is wired to the handlers
    /// below, and the constructor builds the tab context menu.
    /// </summary>
    public class AppClientBinderTabbedManager : BinderTabbedManager
    {
        // While creating a modal binder form, a MinimumPanelView is necessary to 
        // have BinderForm in 'MaximizedDockState'. Otherwise, BinderPanel gets a height of '0'
        // and leads to crashes
        #region constants

        private const int MinimumPanelView = 5;
        /// <summary>
        /// Record id under which the snapshot binder is created and looked up. CloseOpenBinders
        /// skips the panel with this id.
        /// </summary>
        private const int SnapshotBinderRecordId = 0;
        /// <summary>
        /// Record id that InitializeNewBinderTab sends to a DashboardPanel instead of a
        /// BinderPanel, and only when the custom dashboard is licensed.
        /// </summary>
        private const long DashboardRecordId = -20;

        #endregion

        /// <summary>
        /// Set once from the UI settings. When true, loading a new binder first closes every other
        /// open binder, and tab group customizing is turned off.
        /// </summary>
        private readonly bool singleBinderMode;
        /// <summary>
        /// True only while CreateSnapshot runs; its finally block resets it. Readers see it through
        /// CreatingSnapshot.
        /// </summary>
        private bool creatingSnapshot;

        /// <summary>
        /// Stored from the constructor and read only through NewWindow.
        /// </summary>
        private readonly bool newWindow;
        /// <summary>
        /// Shared by the load, select and unload paths and by the tab-change handlers. While it is
        /// BinderLoading, OnCurrentBinderChanged skips its commit and OnCurrentSheetChanged passes
        /// false to ActivateSheet.
        /// </summary>
        private AutoCommitState autoCommitState;
        /// <summary>
        /// True only while a panel closes because its MDI parent is closing. UnloadBinder copies it
        /// into the commit event args, so that kind of close asks for a synchronous commit.
        /// </summary>
        private bool synchronousCommit;
        /// <summary>
        /// Raised before a binder is unloaded and when the selected binder tab changes, so a
        /// pending cell edit is committed before the context moves. UnloadBinder does not raise it
        /// when the MDI parent is a modal AppClientBinderForm.
        /// </summary>
        public AutoCommitEventHandler AutoCommitEvent;

        public AppClientBinderTabbedManager() : this(false)
        {
        }

        /// <summary>
        /// Builds the tab context menu. The base close item is removed, and close binder, close
        /// all, close all but current and add to favorites are merged in from one parent menu. A
        /// separator index is then recorded at the item count taken before the merge.
        /// </summary>
        public AppClientBinderTabbedManager(bool openInNewWindow)
        {
            newWindow = openInNewWindow;

            ContextMenuItem = new ParentMenuItemCV();
            ContextMenuItem.Items.Remove(CloseItem);
            // Counted after CloseItem is removed and before the merge. For example, with three
            // items left the separator index is 3.
            var closeItemsIndex = ContextMenuItem.Items.Count;
            MenuItemCV closeBinderMenu = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseBinderAction);
            MenuItemCV closeAllMenu = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseAllAction);
            MenuItemCV closeAllButCurrentMenu = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseAllButCurrentBinderAction);
            MenuItemCV addToFavMenu = new MenuItemCV(0, PrivaLiaAppClient.UserPrefsController.AddToFavoritesAction);

            ParentMenuItemCV parentMenu = new ParentMenuItemCV();
            parentMenu.Items.Add(closeBinderMenu);
            parentMenu.Items.Add(closeAllMenu);
            parentMenu.Items.Add(closeAllButCurrentMenu);
            parentMenu.Items.Add(addToFavMenu);

            parentMenu.MergeOrder = 0;
            ContextMenuItem.MergeItems(parentMenu);

            ContextMenuItem.SeparatorIndices.AddRange(new[] {closeItemsIndex});

            // Single view mode means one binder at a time: LoadBinder closes the open binders
            // first, and users cannot split tabs into groups.
            singleBinderMode = PrivaLiaAppClient.UISettings.BinderManagementMode == WindowManagementMode.SingleView;
            AllowTabGroupCustomizing = !singleBinderMode;
            TabStyle = typeof (OneNoteStyleFlatTabsRenderer);
        }

        public bool NewWindow
        {
            get { return newWindow; }
        }

        public bool CreatingSnapshot
        {
            get { return creatingSnapshot; }
        }

        /// <summary>
        /// A tab panel with only one tab cannot be split into a new horizontal group. With two or
        /// more tabs, the base rule decides.
        /// </summary>
        protected override bool CanCreateNewHorizontalGroup(MDITabPanel tabPanel)
        {
            return tabPanel.TabPages.Count > 1 && base.CanCreateNewHorizontalGroup(tabPanel);
        }

        /// <summary>
        /// Same rule as for horizontal groups: a single tab never starts a new vertical group.
        /// </summary>
        protected override bool CanCreateNewVerticalGroup(MDITabPanel tabPanel)
        {
            return tabPanel.TabPages.Count > 1 && base.CanCreateNewVerticalGroup(tabPanel);
        }

        /// <summary>
        /// Returns group 0 and creates one named AllBinders when none exists. Binder, dashboard and
        /// snapshot panels can therefore always be added, even after UnloadBinder has removed the
        /// last empty group.
        /// </summary>
        private TabbedGroup FirstTabbedGroup
        {
            get
            {
                if (TabbedGroups.Count < 1)
                {
                    TabbedGroups.Add(new TabbedGroup("AllBinders"));
                }

                return TabbedGroups[0];
            }
        }

        /// <summary>
        /// Selects without suppressing the commit, so the tab switch can commit the previous
        /// binder's pending edit.
        /// </summary>
        public void SelectBinder(long recordId)
        {
            SelectBinder(recordId, false);
        }

        /// <summary>
        /// With suppressCommitOnTabChange set, the state is BinderLoading while Activate raises tab
        /// events. OnCurrentBinderChanged then does not commit, and OnCurrentSheetChanged activates
        /// the sheet with false. Errors are logged, not rethrown, and the state always returns to
        /// CommitOnLostFocus.
        /// </summary>
        public void SelectBinder(long recordId, bool suppressCommitOnTabChange)
        {
            try
            {
                if (suppressCommitOnTabChange)
                {
                    autoCommitState = AutoCommitState.BinderLoading;
                }

                // Null when no panel holds this record id; then nothing is selected and no error
                // is logged.
                BinderPanel binderPanel = GetBinderPanel(recordId);
                if (binderPanel != null)
                {
                    binderPanel.Activate();
                    // Its sheet becomes current again, as a click on its tab makes it.
                    PrivaLiaAppClient.MainForm.SetCurrentSheet(binderPanel.CurrentSheet, ParentIsMainForm());
                }
            }
            catch (Exception e)
            {
                AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e,
                                                                    e.Message + " " + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
            finally
            {
                autoCommitState = AutoCommitState.CommitOnLostFocus;
            }
        }

        /// <summary>
        /// Closes the sheet named after the controller's current snapshot on the snapshot panel.
        /// With no current snapshot the name passed is empty, and with no snapshot panel nothing
        /// happens.
        /// </summary>
        public void UnloadSnapshot()
        {
            BinderPanel snapshotPanel = GetBinderPanel(SnapshotBinderRecordId);
            string currentSnapshotFileName = string.Empty;
            if (PrivaLiaAppClient.AppClientBinderController.CurrentSnapshot != null)
            {
                currentSnapshotFileName = PrivaLiaAppClient.AppClientBinderController.CurrentSnapshot.Name;
            }
            if (snapshotPanel != null)
            {
                snapshotPanel.CloseSheet(currentSnapshotFileName);
            }
        }

        /// <summary>
        /// Builds a sheet from the snapshot setting's class name and wires it to the app client
        /// controllers and the main form. It places the sheet in a new tab page on the shared
        /// snapshot panel, makes it current, then starts context sync and raises a context change.
        /// Layout stays suspended and creatingSnapshot stays true for the whole run, and both are
        /// reset in finally. A null sheet from GetSheet skips all of this.
        /// </summary>
        public void CreateSnapshot(CVSnapshot cvSnapshot)
        {
            try
            {
                creatingSnapshot = true;
                SuspendLayout();
                Sheet snapshotSheet = BindersAssemblyManager.GetSheet(cvSnapshot.SnapshotSetting.ClassName);
                if (snapshotSheet != null)
                {
                    snapshotSheet.Name = cvSnapshot.Name;
                    // The sheet takes the snapshot's own record id, while the panel that holds it
                    // keeps SnapshotBinderRecordId.
                    snapshotSheet.RecordId = cvSnapshot.RecordId;
                    snapshotSheet.SheetIcon = "SheetSnapshot";
                    snapshotSheet.IsSnapshot = true;
                    snapshotSheet.InitializeBinderController(PrivaLiaAppClient.AppClientBinderController);
                    snapshotSheet.InitializeRulesEngineController(PrivaLiaAppClient.AppClientRulesEngineController);
                    snapshotSheet.InitializeDocumentManagementController(PrivaLiaAppClient.AppClientDocumentManagementController);
                    snapshotSheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
                    snapshotSheet.SetMainFormFocusEvent += PrivaLiaAppClient.MainForm.OnSetMainFormFocus;
                    snapshotSheet.SheetMenu = PrivaLiaAppClient.MainForm.SheetMenu;
                    snapshotSheet.InitializeSearches(PrivaLiaAppClient.GetNavItems());
                    snapshotSheet.InitializeControls(PrivaLiaAppClient.UpdateHelpEventHandler, PrivaLiaAppClient.UIActivityCompletedHandler);

                    SheetTabPage sheetPanel = new SheetTabPage();
                    // The tab page stays suspended while it is filled and inserted.
                    // ResumeLayout(false) followed by PerformLayout then lays it out once.
                    sheetPanel.SuspendLayout();

                    // Returns the existing snapshot panel when there is one, so each new snapshot
                    // becomes a further sheet in that same panel.
                    BinderPanel snapshotPanel = CreateSnapshotBinderPanel();

                    sheetPanel.InitializeSheetPanel(snapshotSheet, PrivaLiaAppClient.UISettings.SheetTabAlignment);
                    snapshotPanel.InsertSheetPanel(sheetPanel);
                    snapshotPanel.Activate();
                    snapshotPanel.SelectSheetByPanel(sheetPanel);
                    sheetPanel.ActivateSheet(false);
                    sheetPanel.Resize += snapshotPanel.ResizeGroupEventHandler;
                    sheetPanel.ResumeLayout(false);
                    sheetPanel.PerformLayout();
                    // The snapshot binder and sheet become current on the main form before context
                    // sync starts.
                    PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(snapshotPanel.Binder,
                                                                     snapshotSheet, true);
                    // Works on the sheet's context, using the snapshot's saved context data set
                    // and the sheet filter. StartSynch runs before the sheet's Initialize call.
                    ContextManager contextMgr = new ContextManager(snapshotSheet.SheetContext,
                                                                   cvSnapshot.SnapshotSetting.ContextDS,
                                                                   snapshotSheet.Filter, true, false);
                    contextMgr.StartSynch();

                    snapshotSheet.Initialize(true);

                    DataSetCV contextDS = null;
                    // A snapshot without saved context gets a new context data set from the forms
                    // data set, so NotifyContextChanged always receives a non-null set.
                    if (cvSnapshot.SnapshotSetting.ContextDS != null)
                    {
                        contextDS = cvSnapshot.SnapshotSetting.ContextDS;
                    }
                    else
                    {
                        contextDS = PrivaLiaAppClient.AppClientDataController.FormsDS.CreateContextDS();
                    }        
                    PrivaLiaAppClient.AppClientDataController.ContextEngine.NotifyContextChanged(contextDS, snapshotSheet, true);
                }
            }
            catch (Exception e)
            {
                // The stack trace is logged unless there is an inner exception; in that case the
                // inner message replaces the trace.
                string stackMessage = e.StackTrace;
                if (e.InnerException != null)
                {
                    stackMessage = e.InnerException.Message;
                }
                AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(
                    string.Format("{0} {1}", e.Message, stackMessage));
            }
            finally
            {
                creatingSnapshot = false;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Selects the named sheet on the snapshot panel. The snapshot binder is made current on
        /// the main form only when the controller's current binder is a different one.
        /// </summary>
        public void ShowSnapshot(string name)
        {
            BinderPanel snapshotPanel = GetBinderPanel(SnapshotBinderRecordId);
            if (snapshotPanel != null)
            {
                snapshotPanel.SelectSheetByName(name);
                if (PrivaLiaAppClient.AppClientBinderController.CurrentBinder != snapshotPanel.Binder.CVBinder)
                {
                    PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(snapshotPanel.Binder,
                                                                     snapshotPanel.CurrentSheet, true);
                }
            }
        }

        /// <summary>
        /// Counts as modal only when the MDI parent is an AppClientBinderForm that was shown
        /// modally. The main form as parent never counts.
        /// </summary>
        private bool IsModal()
        {
            return MdiParent is AppClientBinderForm && MdiParent.Modal;
        }

        /// <summary>
        /// Commits pending edits and, if the binder starts on its last active sheet, stores the
        /// selected index. It then closes the panel, removes it from its tabbed group, and makes
        /// the adjacent panel's binder and sheet current on the main form, or clears them. The
        /// state is BinderLoading throughout, so tab changes caused by the close do not commit
        /// again. An unknown record id does nothing.
        /// </summary>
        public void UnloadBinder(long recordId, bool disposeSheets)
        {
            // Fetched as a Form so a dashboard panel can be unloaded too. The last-active-sheet
            // step then applies only when it is a BinderPanel.
            Form binderPanel = GetBinderPanelAsForm(recordId);
            try
            {
                if (binderPanel != null)
                {
                    autoCommitState = AutoCommitState.BinderLoading;
                    // fire the event so any "current" cell is committed and context event is generated

                    if (AutoCommitEvent != null && !IsModal())
                    {
                        // synchronousCommit is true only when OnBinderPanelFormClosing is handling
                        // a close caused by the MDI parent closing.
                        CommitDataEventArgs args = new CommitDataEventArgs();
                        args.SynchronousCommit = synchronousCommit;
                        AutoCommitEvent(this, args);
                    }

                    // The group and the neighbour are looked up before Close, while the panel
                    // still belongs to its group.
                    TabbedGroup tabbedGroup = GetGroupOfForm(binderPanel);
                    BinderPanel currentBinderPanel = GetAdjacentBinderPanel(recordId);

                    // remember the current sheet (if necessary)
                    if (PrivaLiaAppClient.UISettings.GetBinderStartMode(recordId) == BinderStartMode.LastActiveSheet &&
                        binderPanel is BinderPanel)
                    {
                        // Stores the selected tab index, which the start-sheet SelectSheet
                        // overload reads back as the index to open on.
                        PrivaLiaAppClient.UISettings.SetLastActiveSheet(recordId, ((BinderPanel) binderPanel).SelectedIndex);
                    }

                    // since we are using MDI container with Syncfusion's MDI Tab controls, we need to 
                    // close the form AND Remove it from the TabbedGroup
                    // the sequence is important
                    binderPanel.Close();
                    if (tabbedGroup != null)
                    {
                        tabbedGroup.RemoveForm(binderPanel);
                        // An emptied group is dropped, and FirstTabbedGroup recreates one when the
                        // next binder is added.
                        if (tabbedGroup.MdiChildren.Length == 0)
                        {
                            TabbedGroups.Remove(tabbedGroup);
                        }
                    }

                    // Clears the main form's binder and sheet when there is no neighbour or the
                    // neighbour has no current sheet.
                    if (currentBinderPanel != null && currentBinderPanel.CurrentSheet != null)
                    {
                        PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(currentBinderPanel.Binder,
                                                                         currentBinderPanel.CurrentSheet, ParentIsMainForm());
                        // Only a separate binder form has its caption refreshed from the
                        // controller's format text.
                        if (MdiParent is AppClientBinderForm)
                        {
                            MdiParent.Text = PrivaLiaAppClient.AppClientBinderController.GetFormatText();
                        }
                    }
                    else
                    {
                        PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(null, null, ParentIsMainForm());
                    }
                    PrivaLiaAppClient.MainForm.Refresh();
                }
            }
            finally
            {
                autoCommitState = AutoCommitState.CommitOnLostFocus;
            }
        }

        /// <summary>
        /// Loads without context data, so no context change is raised and the sheet loads its
        /// initial context.
        /// </summary>
        public void LoadBinder(long recordId, string selectedSheetName)
        {
            LoadBinder(recordId, selectedSheetName, null);
        }

        // for non-Shortcuts, contextDS is null
        // but calling with an empty DS will ensure that the binder is reloaded with the new context
        public void LoadBinder(long recordId, string selectedSheetName, DataSetCV contextDS)
        {
            // Gets the binder from the controller. If the binder is not shown yet, it opens a new
            // tab for it, closing the others first in single view mode; otherwise it selects the
            // requested sheet in the existing panel. When contextDS has at least one table, sheets
            // skip their initial context and a context change is raised for the first table's name
            // instead. Errors are logged and layout resumed, and the commit state returns to
            // CommitOnLostFocus in finally.
            try
            {
                SuspendLayout();
                Binder binder = PrivaLiaAppClient.AppClientBinderController.GetBinder(recordId);
                if (binder == null)
                {
                    AppUIWinFormInstrumentor.AppUIWinFormMessages.Verbose(
                        string.Format("Binder using AppSpec recordId {0} was null in AppClientTabbedManager.LoadBinder method",
                                      recordId));
                    // The early return still passes through finally, so the commit state is
                    // restored; the layout is resumed here.
                    ResumeLayout();
                    return;
                }

                if (!string.IsNullOrEmpty(selectedSheetName))
                {
                    // Only a named sheet switches the state to BinderLoading. Without one, tab
                    // events raised while loading may still commit.
                    autoCommitState = AutoCommitState.BinderLoading;

                    // see if we need to hide the close button
                    SheetBase sheet = binder.GetSheet(selectedSheetName);
                    if (sheet != null && sheet is Sheet)
                    {
                        Sheet cvsheet = (Sheet) sheet;
                        // The close button is hidden only for a modal binder form whose sheet asks
                        // for it. Nothing here turns it back on.
                        if (IsModal() && cvsheet.HideCloseButtonWhenMdiParentIsModal)
                        {
                            CloseButtonVisible = false;
                        }

                        // need to register for context change events
                        if (contextDS != null)
                        {
                            // Any non-null contextDS registers the handler, even one with no
                            // tables.
                            cvsheet.RegisterContextChangeHandler();
                        }
                    }
                }

                BinderPanel currentBinderPanel = null;
                // An empty data set counts as no filter. For example, a shortcut with zero tables
                // loads the sheet's initial context and raises no context change.
                bool contextFilterExists = contextDS != null && contextDS.Tables.Count > 0;

                // A binder counts as new only when no tab has its record id and it is not flagged
                // as displayed. Otherwise only a named sheet causes a switch.
                if (!ContainsBinderTab(binder.RecordId) && !binder.DisplayedInView)
                {
                    if (singleBinderMode)
                    {
                        CloseOpenBinders();
                    }
                    // Returns false when the binder has no sheets or is an unlicensed dashboard.
                    // In that case no binder is made current and the caption is not updated.
                    if (InitializeNewBinderTab(binder, selectedSheetName, !contextFilterExists))
                    {
                        currentBinderPanel = GetBinderPanel(binder.RecordId);
                        if (currentBinderPanel != null)
                        {
                            PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(binder,
                                                                             currentBinderPanel.CurrentSheet, ParentIsMainForm());
                        }

                        if (MdiParent is AppClientBinderForm)
                        {
                            MdiParent.Text = PrivaLiaAppClient.AppClientBinderController.GetFormatText();
                        }
                    }
                }
                else if (StringEval.HasValue(selectedSheetName))
                {
                    currentBinderPanel = GetBinderPanel(binder.RecordId);
                    if (currentBinderPanel != null)
                    {
                        SelectSheet(currentBinderPanel, selectedSheetName, !contextFilterExists);
                        // Re-selecting a sheet in an open binder also maximizes the tab group that
                        // hosts its panel.
                        MaximizeTabGroup(GetTabHostFromForm(currentBinderPanel));
                    }
                }

                // fire the context change event ONLY if there was a shortcut and not
                // when we open the binder from the nav items
                if (contextFilterExists)
                {
                    // Raised after the tab is in place, with no sheet and with the first table's
                    // name.
                    PrivaLiaAppClient.AppClientDataController.ContextEngine.NotifyContextChanged(
                        contextDS,
                        null,
                        contextDS.Tables[0].TableName,
                        false,
                        false);
                }

                ResumeLayout();
                // OnLayoutComplete runs only after layout is resumed, and only when a binder panel
                // was found.
                currentBinderPanel?.CurrentSheet.OnLayoutComplete();
            }
            catch (Exception e)
            {
                string stackMessage = e.StackTrace;
                if (e.InnerException != null)
                {
                    stackMessage = e.InnerException.Message;
                }
                AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(
                    string.Format("{0} {1}", e.Message, stackMessage));
                // A failed load does not leave the layout suspended.
                ResumeLayout();
            }
            finally
            {
                autoCommitState = AutoCommitState.CommitOnLostFocus;
            }
        }

        /// <summary>
        /// Returns the one snapshot panel. On the first call it creates the panel with a snapshot
        /// binder, attaches the closing and sheet-changed handlers, and adds it to the first tabbed
        /// group. Unlike other binder panels, it has no SelectedIndexChanging handler, so tab
        /// visibility is not toggled on sheet switches.
        /// </summary>
        public BinderPanel CreateSnapshotBinderPanel()
        {
            BinderPanel snapshotPanel = GetBinderPanel(SnapshotBinderRecordId);

            if (snapshotPanel == null)
            {
                snapshotPanel = new BinderPanel(CreateSnapshotBinder());
                snapshotPanel.SuspendLayout();
                snapshotPanel.Closing += OnBinderPanelClosing;
                snapshotPanel.FormClosing += OnBinderPanelFormClosing;
                snapshotPanel.TabControl.SelectedIndexChanged += OnCurrentSheetChanged;
                FirstTabbedGroup.AddForm(snapshotPanel);
                snapshotPanel.ResumeLayout();
                snapshotPanel.PerformLayout();
            }

            return snapshotPanel;
        }

        /// <summary>
        /// Null until CreateSnapshotBinderPanel or CreateSnapshot has created the panel.
        /// </summary>
        public BinderPanel GetSnapshotBinderPanel()
        {
            return GetBinderPanel(SnapshotBinderRecordId);
        }

        /// <summary>
        /// Builds an in-memory binder with the snapshot record id and snapshot icon. Its name comes
        /// from the resource strings.
        /// </summary>
        private static Binder CreateSnapshotBinder()
        {
            CVBinder cvBinder =
                new CVBinder
                    {
                        Name = Resource.String("SnapshotBinderName"),
                        RecordId = SnapshotBinderRecordId,
                        ApplicationIcon = ApplicationIcon.BinderSnapshot
                    };

            return new Binder(cvBinder, PrivaLiaAppClient.UISettings);
        }

        /// <summary>
        /// Adds a dashboard panel, using the binder's icon, to the first tabbed group. It has no
        /// sheet tabs, so only the closing handlers are attached. Always returns true.
        /// </summary>
        private bool InitializeDashboard(Binder binder)
        {
            DashboardPanel binderPanel = new DashboardPanel(PrivaLiaAppClient.AppClientDataController,
                PrivaLiaAppClient.AppClientBinderController,
                PrivaLiaAppClient.AppClientActivityController)
                {
                    Icon = AppUICommonUtil.GetIcon(binder.CVBinder.ApplicationIcon.ToString())
                };

            binderPanel.SuspendLayout();
            binderPanel.Closing += OnBinderPanelClosing;
            binderPanel.FormClosing += OnBinderPanelFormClosing;

            FirstTabbedGroup.AddForm(binderPanel);
            binderPanel.ResumeLayout();
            binderPanel.PerformLayout();

            return true;
        }

        /// <summary>
        /// Creates the binder panel, hooks its close and sheet-change events, and fills it with
        /// sheet tabs. It marks the binder as displayed and selects either the named sheet or the
        /// start sheet from settings. The panel joins the first tabbed group only if the binder has
        /// sheets; otherwise false is returned and the panel is never shown, although
        /// DisplayedInView has already been set.
        /// </summary>
        private bool InitializeNewBinderTab(Binder binder, string selectedSheetName,
                                            bool loadInitialContext)
        {
            // exception in the case of the custom dashboard binder; show the dashboard panel

            if (binder.RecordId == DashboardRecordId)
            {
                // The dashboard record id skips the sheet path entirely. Without a license, the
                // load reports failure.
                if (CVEngine.Instance.LicenseManager.IsLicensed(PrivaLiaComponent.CustomDashboard))
                    return InitializeDashboard(binder);
                return false;
            }

            BinderPanel binderPanel = new BinderPanel(binder);

            binderPanel.SuspendLayout();
            binderPanel.Closing += OnBinderPanelClosing;
            binderPanel.FormClosing += OnBinderPanelFormClosing;
            binderPanel.TabControl.SelectedIndexChanging += OnSheetChanging;
            binderPanel.TabControl.SelectedIndexChanged += OnCurrentSheetChanged;

            InitializeSheetPanels(binderPanel);
            binder.DisplayedInView = true;

            SheetTabPage sheetPanel = null;
            if (StringEval.HasValue(selectedSheetName))
            {
                sheetPanel = SelectSheet(binderPanel, selectedSheetName, loadInitialContext);
            }
            else
            {
                sheetPanel = SelectSheet(binderPanel, loadInitialContext);
            }

            // SelectSheet returns null when selection fails, so the flag is set only on a page
            // that was actually selected.
            if (sheetPanel != null)
                sheetPanel.LoadInitialContext = loadInitialContext;

            if (binder.Sheets.Count > 0)
            {
                FirstTabbedGroup.AddForm(binderPanel);
                // Runs after the panel joins the group, so a modal parent is sized for the
                // selected sheet.
                ResizeModalWindow(binder, selectedSheetName);
                binderPanel.ResumeLayout();
                binderPanel.PerformLayout();
                return true;
            }
            return false;
        }

        // Resize the top BinderForm if the binder is modal and not full-screen (e.g. User Management)
        // Assuming less number of controls on User Management will get rid of the scroll bar
        private void ResizeModalWindow(Binder binder, string selectedSheetName)
        {
            // Applies only to a named sheet in a modal binder form. Width is the sheet's column
            // width plus 75 and height is its task bar box children height plus 100; for example,
            // 600 and 400 give a 675 by 500 window.
            if (StringEval.HasValue(selectedSheetName) && IsModal())
            {
                SheetBase sheetBase = binder.GetSheet(selectedSheetName);
                if (sheetBase != null && sheetBase is Sheet)
                {
                    Sheet sheet = (Sheet) sheetBase;
                    int windowWidth = sheet.ColWidthOnHorizontalAlignment + 75;
                    int windowHeight = sheet.GetTaskBarBoxChildrenHeight() + 100;
                    MdiParent.Size = new Size(windowWidth, windowHeight);
                }
            }
        }

        /// <summary>
        /// Handles sheet tab changes inside one binder. It updates the controller's current sheet
        /// and activates the page, passing false while a binder loads. It then makes the sheet
        /// current on the main form, recalculates fields and refreshes a binder form's caption.
        /// </summary>
        private void OnCurrentSheetChanged(object sender, EventArgs e)
        {
            SheetTabPage sheetPanel = ((TabControlAdv) sender).SelectedTab as SheetTabPage;
            if (sheetPanel != null)
            {
                sheetPanel.Sheet.BinderController.CurrentSheet = sheetPanel.Sheet.CreateCVSheet();
                sheetPanel.ActivateSheet(autoCommitState != AutoCommitState.BinderLoading);
                PrivaLiaAppClient.MainForm.SetCurrentSheet(sheetPanel.Sheet, ParentIsMainForm());
                PrivaLiaAppClient.AppClientDataController.UpdateCalculatedFields();
                if (MdiParent is AppClientBinderForm)
                {
                    MdiParent.Text = PrivaLiaAppClient.AppClientBinderController.GetFormatText();
                }
            }
        }

        // the event is raised so we can FORCE the current cell to 'commit a value' before 
        // the context is changed. This will ensure that PostChange does NOT fire the context changed event
        // params must be same as SelectedIndexChanged event
        private void OnCurrentBinderChanged(object sender, EventArgs e)
        {
            // The commit here is always asynchronous, unlike UnloadBinder's, which may be
            // synchronous. The wait cursor shows even when the commit is skipped during
            // BinderLoading.
            if (AutoCommitEvent != null)
            {
                using (new WaitCursorCV())
                {
                    if (autoCommitState != AutoCommitState.BinderLoading)
                    {
                        CommitDataEventArgs args = new CommitDataEventArgs();
                        args.SynchronousCommit = false;
                        AutoCommitEvent(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Before the switch, the incoming tab is made visible. The outgoing tab is hidden if its
        /// sheet shows its tab only when active, or shown if not. For example,
        /// ShowSheetTabOnlyWhenActive true on a visible tab sets it hidden.
        /// </summary>
        private void OnSheetChanging(object sender, SelectedIndexChangingEventArgs args)
        {
            // first disable the 'one-sheet visible at a time' flag for the new sheet
            SheetTabPage newSheetPage = ((TabControlAdv) sender).TabPages[args.NewSelectedIndex] as SheetTabPage;
            if (newSheetPage != null && !newSheetPage.TabVisible)
            {
                newSheetPage.TabVisible = true;
            }

            SheetTabPage currentSheetPage = ((TabControlAdv) sender).SelectedTab as SheetTabPage;
            if (currentSheetPage != null && currentSheetPage.TabVisible == currentSheetPage.Sheet.ShowSheetTabOnlyWhenActive)
            {
                currentSheetPage.TabVisible = !currentSheetPage.Sheet.ShowSheetTabOnlyWhenActive;
            }
        }

        /// <summary>
        /// Adds one tab page per binder sheet, in the binder's order. Each sheet gets the current
        /// user's data access rights and the main form's sheet menu. A null binder, or one with no
        /// sheets, adds nothing.
        /// </summary>
        public void InitializeSheetPanels(BinderPanel binderPanel)
        {
            Binder binder = binderPanel.Binder;
            if (binder != null && binder.Sheets.Count > 0)
            {
                // first create the sheets 
                SheetTabPage sheetPanel;
                foreach (SheetBase newSheet in binder.Sheets)
                {
                    sheetPanel = new SheetTabPage();
                    newSheet.AccessRights =
                        CVEngine.Instance
                            .CurrentUser.GetSheetDataAccessRights(
                                binder.RecordId, newSheet.RecordId);
                    sheetPanel.SuspendLayout();
                    sheetPanel.InitializeSheetPanel(newSheet, PrivaLiaAppClient.UISettings.SheetTabAlignment);
                    binderPanel.InsertSheetPanel(sheetPanel);
                    newSheet.SheetMenu = 
                        PrivaLiaAppClient.MainForm.SheetMenu;
                    sheetPanel.ResumeLayout(false);
                    sheetPanel.PerformLayout();
                    sheetPanel.Resize += binderPanel.ResizeGroupEventHandler;
                }
            }
        }

        /// <summary>
        /// Unloads every binder and dashboard in the first group through the controller, except the
        /// snapshot panel. The index moves only past the snapshot panel, because each unload takes
        /// the panel out of MdiChildren and the next one shifts into its slot.
        /// </summary>
        private void CloseOpenBinders()
        {
            TabbedGroup tgroup = FirstTabbedGroup;

            // the snapshot binder is not closed ('cause it doesn't obviate the need for
            // the existing tabbed binder panel); unloaded binders leave the group
            int i = 0;
            while (i < tgroup.MdiChildren.Length)
            {
                Form f = tgroup.MdiChildren[i];
                if (f is BinderPanel)
                {
                    BinderPanel binderPanel = (BinderPanel) f;
                    if (binderPanel.Binder.RecordId == SnapshotBinderRecordId)
                    {
                        i++;
                        continue;
                    }
                    // The controller unloads its current binder, so each panel's binder is made
                    // current first.
                    PrivaLiaAppClient.AppClientBinderController.CurrentBinder = binderPanel.Binder.CVBinder;
                    PrivaLiaAppClient.AppClientBinderController.UnloadCurrentBinder();
                }
                else if (f is DashboardPanel)
                {
                    PrivaLiaAppClient.AppClientBinderController.CurrentBinder = PrivaLiaAppClient.AppClientBinderController.DashboardBinder;
                    PrivaLiaAppClient.AppClientBinderController.UnloadCurrentBinder();
                }
            }
        }

        /// <summary>
        /// A close caused by the MDI parent closing is cancelled when the user lacks exit
        /// permission. Otherwise, unless the controller is already closing, the panel's binder or
        /// the dashboard binder is made current and unloaded, and a false result cancels the close.
        /// synchronousCommit is true only during that call, and only when the parent form is
        /// closing.
        /// </summary>
        private void OnBinderPanelFormClosing(object sender,
                                              FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.MdiFormClosing &&
                PrivaLiaAppClient.AppClientMainFormController.ExitAction.HasPermission == false)
            {
                e.Cancel = true;
                return;
            }

            if (!PrivaLiaAppClient.AppClientBinderController.IsClosing)
            {
                if (sender is BinderPanel)
                {
                    BinderPanel binderPanel = (BinderPanel) sender;
                    synchronousCommit = (e.CloseReason == CloseReason.MdiFormClosing);
                    PrivaLiaAppClient.AppClientBinderController.CurrentBinder = binderPanel.Binder.CVBinder;
                    // Passes whether the user closed this panel, e.g. true for a user close and
                    // false for an MDI parent close.
                    bool closed = PrivaLiaAppClient.AppClientBinderController.UnloadCurrentBinder(e.CloseReason == CloseReason.UserClosing);
                    if (closed == false)
                    {
                        e.Cancel = true;
                    }

                    synchronousCommit = false;
                }
                else if (sender is DashboardPanel)
                {
                    synchronousCommit = (e.CloseReason == CloseReason.MdiFormClosing);
                    PrivaLiaAppClient.AppClientBinderController.CurrentBinder = PrivaLiaAppClient.AppClientBinderController.DashboardBinder;
                    bool closed = PrivaLiaAppClient.AppClientBinderController.UnloadCurrentBinder(e.CloseReason == CloseReason.UserClosing);
                    if (closed == false)
                    {
                        e.Cancel = true;
                    }

                    synchronousCommit = false;
                }
            }
        }

        /// <summary>
        /// Tells the main form whether this manager's MDI parent is the main form itself or a
        /// separate binder form.
        /// </summary>
        private bool ParentIsMainForm()
        {
            return MdiParent.Equals(PrivaLiaAppClient.MainForm);
        }

        private void OnBinderPanelClosing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Selects a sheet by class name. Exceptions are logged and return null, as does a null
        /// panel.
        /// </summary>
        private SheetTabPage SelectSheet(BinderPanel binderPanel, string sheetClassName,
                                      bool loadInitialContext)
        {
            try
            {
                if (binderPanel != null)
                {
                    return binderPanel.SelectSheet(sheetClassName, loadInitialContext);
                }
            }
            catch (Exception e)
            {
                AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e,
                                                                    e.Message + " " + (e.InnerException != null ? e.InnerException.Message : string.Empty));
            }
            return null;
        }

        /// <summary>
        /// Takes the start index from settings: the stored last active sheet in LastActiveSheet or
        /// DefaultSheet mode, otherwise index 0. Errors are logged and return null.
        /// </summary>
        private SheetTabPage SelectSheet(BinderPanel binderPanel, bool loadInitialContext)
        {
            try
            {
                int index = 0;
                if (binderPanel != null)
                {
                    long binderId = binderPanel.Binder.RecordId;
                    BinderStartMode startMode =
                        PrivaLiaAppClient.UISettings.GetBinderStartMode(binderId);

                    if (startMode == BinderStartMode.LastActiveSheet ||
                        startMode == BinderStartMode.DefaultSheet)
                    {
                        index = PrivaLiaAppClient.UISettings.GetLastActiveSheet(
                            binderId);
                    }
                    return binderPanel.SelectSheet(index, loadInitialContext);
                }
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e,
                                                                        e.Message + " " + e.InnerException.Message);
                }
                else
                {
                    AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e);
                }
            }
            return null;
        }

        /// <summary>
        /// Cancels closing the binder form when the user lacks permission for the close binder
        /// action.
        /// </summary>
        public void OnAppClientBinderFormClosing(object sender, CancelEventArgs e)
        {
            if (!PrivaLiaAppClient.AppClientBinderController.CloseBinderAction.HasPermission)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Gives a tab panel a fixed single border whenever a control is added to it.
        /// </summary>
        private void OnTabPanelControlAdded(object sender,
                                            ControlEventArgs e)
        {
            MDITabPanel tabPanel = sender as MDITabPanel;
            if (tabPanel != null)
            {
                tabPanel.BorderStyle = BorderStyle.FixedSingle;
            }
        }

        // notes:
        // the 'customize' state must override the 'maximized' state so check the form size first
        private void OnTabPanelClick(object sender, MouseEventArgs e)
        {
            // On a tab press, makes that tab's binder and current sheet current on the main form
            // and in user prefs, recalculates fields and updates a binder form's caption. A press
            // other than the right button on a panel no taller than MinimumPanelView maximizes its
            // tab group.
            MDITabPanel tabPanel = sender as MDITabPanel;
            if (tabPanel != null && tabPanel.SelectedTab != null &&
                (tabPanel.SelectedTab).Tag is BinderPanel)
            {
                BinderPanel binderPanel = (tabPanel.SelectedTab).Tag as BinderPanel;
                if (binderPanel != null)
                {
                    if (binderPanel.CurrentSheet != null)
                    {
                        PrivaLiaAppClient.MainForm.SetCurrentBinderSheet(binderPanel.Binder,
                            binderPanel.CurrentSheet, ParentIsMainForm());
                        PrivaLiaAppClient.UserPrefsController.SetCurrentAppItem(binderPanel.Binder.CVBinder);
                        PrivaLiaAppClient.AppClientDataController.UpdateCalculatedFields();

                        if (MdiParent is AppClientBinderForm)
                        {
                            MdiParent.Text = PrivaLiaAppClient.AppClientBinderController.GetFormatText();
                        }
                    }
                    if (e.Button != MouseButtons.Right)
                    {
                        if (binderPanel.Size.Height <= MinimumPanelView)
                        {
                            TabHost tabHost = GetTabHostFromTab(tabPanel);
                            if (tabHost != null)
                            {
                                MaximizeTabGroup(tabHost);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each new tab panel gets the border, mouse-down and tab-change handlers. Selecting a
        /// binder tab can therefore commit pending edits, and a press can restore a collapsed
        /// group.
        /// </summary>
        protected override MDITabPanel CreateMDITabPanel()
        {
            AppClientMDITabPanel tabPanel = new AppClientMDITabPanel(this);
            tabPanel.ControlAdded += OnTabPanelControlAdded;
            tabPanel.MouseDown += OnTabPanelClick;
            tabPanel.SelectedIndexChanged += OnCurrentBinderChanged;
            return tabPanel;
        }
    }
}

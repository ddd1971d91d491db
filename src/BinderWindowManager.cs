/*
 * Sends binder status events to one of several tabbed managers: the one attached to the main
 * window, or one of the managers it creates for separate binder windows. OnUpdateBinderStatus is
 * the entry point. It shows, loads, unloads or selects binders, and for most handled statuses it
 * then saves the layout settings. Each separate window it creates is wired to the drag, activation
 * and closing handlers here, and its manager is kept in a list. Removing binders disposes every
 * separate window whose manager has no tab groups left. The layout methods walk the same managers
 * to record open binders and bookmarks, and the active-sheet queries check the main window before
 * the separate windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.Properties;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;
using PrivaLia.DB.Core;
using Syncfusion.Windows.Forms.Tools;
using PrivaLia.Application.Navigation;

namespace PrivaLia.AppClient
{
    public class BinderWindowManager
    {
        #region private
        /// <summary>
        /// The separate window that last received a drag or was last shown non-modally;
        /// LoadInExisting loads into its tabbed manager and does nothing while it is null or closed.
        /// </summary>
        private AppClientBinderForm currentForm;

        /// <summary>
        /// Managers of separate windows. Entries are added in LoadBinderInNewWindow and removed
        /// only in DisposeEmptyForms once they have no tab groups. The list is untyped, so each
        /// loop casts every element to AppClientBinderTabbedManager.
        /// </summary>
        private readonly ArrayList binderTabbedManagerList = new ArrayList();

        /// <summary>
        /// Manager of the main window. It is never put in binderTabbedManagerList, so every search
        /// over all managers checks it on its own first.
        /// </summary>
        private readonly AppClientBinderTabbedManager mainFormBinderTabbedManager = new AppClientBinderTabbedManager();
        #endregion 

        public BinderWindowManager()
        {
            // A failed attach is logged and swallowed, so construction still succeeds. The main
            // manager then exists but is not attached to the main window.
            try
            {
                PrivaLiaAppClient.MainForm.AttachBinderTabbedManager(mainFormBinderTabbedManager);
            }
            catch (Exception ex)
            {
                AppClientInstrumentor.AppClientMessages.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Effect is reset to None, so the drop itself copies nothing. A drop only opens the
        /// binder-specific window, and only when the dragged item is a catalog binder item that is
        /// not already displayed in view.
        /// </summary>
        private void OnFormDragDrop(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            Cursor.Current = Cursors.WaitCursor;

            // The "as" cast gives null when the dragged data is not a GroupViewItem, and null
            // fails the check below, so nothing opens.
            GroupViewItem item = e.Data.GetData("GroupViewItemDataFormat") as GroupViewItem;
            if (item is AppCatalogBinderItem && !PrivaLiaAppClient.AppClientBinderController.IsDisplayedInView())
            {
                PrivaLiaAppClient.AppClientBinderController.OpenBinderSpecificWindowAction.Invoke();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The sender is remembered even when no drop follows, so a later LoadInExisting loads into
        /// the window that was last dragged over. Copy is offered only for catalog binder items not
        /// already in view; for other items Effect is left unchanged.
        /// </summary>
        private void OnFormDragEnter(object sender, DragEventArgs e)
        {
            if (sender is AppClientBinderForm)
            {
                currentForm = sender as AppClientBinderForm;
            }

            GroupViewItem item = e.Data.GetData("GroupViewItemDataFormat") as GroupViewItem;

            if (item is AppCatalogBinderItem)
            {
                e.Effect = PrivaLiaAppClient.AppClientBinderController.IsDisplayedInView() ? DragDropEffects.None : DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Null args are ignored. binder is null when the item is not a CVBinder, and the four
        /// LoadInNew statuses then do nothing. The Close status and unknown statuses return before
        /// the layout is saved.
        /// </summary>
        public void OnUpdateBinderStatus(object sender, ApplicationItemStatusEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            CVBinder binder = args.CVApplicationItem as CVBinder;

            switch (args.ItemStatus)
            {
                // ShowBinder runs first with suppressCommitOnTabChange true. If the record already
                // has a tab in the main window, that tab is selected; if it has one in a separate
                // window, that window is brought forward. LoadBinder on the main manager follows
                // either way.
                case BinderManagementStatus.ShowInMainBinder:                    
                    ShowBinder(args.RecordId, true);
                    mainFormBinderTabbedManager.LoadBinder(args.RecordId, args.SelectedSheet);
                    break;

                case BinderManagementStatus.ShowInMainBinderWithDataSet:
                    ShowBinder(args.RecordId, true);
                    mainFormBinderTabbedManager.LoadBinder(args.RecordId, args.SelectedSheet, args.ContextDS);
                    break;

                case BinderManagementStatus.LoadInExisting:
                    LoadBinderInExistingWindow(args.RecordId, args.SelectedSheet);
                    break;

                case BinderManagementStatus.LoadInNew:
                    if (binder != null)
                    {
                        // The two flags are topMost and modal: LoadInNew passes (false, false),
                        // TopMost passes (true, false) and the modal statuses pass (false, true).
                        // Only LoadInNewModalWithDataSet hands over a context dataset.
                        LoadBinderInNewWindow(args.RecordId, false, false, binder.FormProperties, args.SelectedSheet, null);
                    }
                    break;

                case BinderManagementStatus.LoadInNewTopMost:
                    if (binder != null)
                    {
                        LoadBinderInNewWindow(args.RecordId, true, false, binder.FormProperties, args.SelectedSheet, null);
                    }
                    break;

                case BinderManagementStatus.LoadInNewModal:
                    if (binder != null)
                    {
                        LoadBinderInNewWindow(args.RecordId, false, true, binder.FormProperties, args.SelectedSheet, null);
                    }
                    break;

                case BinderManagementStatus.LoadInNewModalWithDataSet:
                    if (binder != null)
                    {
                        LoadBinderInNewWindow(args.RecordId, false, true, binder.FormProperties, args.SelectedSheet, args.ContextDS);
                    }
                    break;

                case BinderManagementStatus.CreateRecord:
                case BinderManagementStatus.PrepopulateRecord:
                    // Only snapshot items are created. For any other item nothing happens here,
                    // but the layout is still saved below.
                    if (args.CVApplicationItem is CVSnapshot)
                    {
                        mainFormBinderTabbedManager.CreateSnapshot(args.CVApplicationItem as CVSnapshot);
                    }
                    break;

                case BinderManagementStatus.OpenInEditMode:
                case BinderManagementStatus.OpenInViewMode:
                    mainFormBinderTabbedManager.UnloadSnapshot();
                    break;

                case BinderManagementStatus.UnloadAndDispose:
                    // Passes dispose true and unloads the record from every manager, exactly as
                    // Close does. Close, however, returns without saving the layout.
                    RemoveBinder(args.RecordId, true);
                    break;

                case BinderManagementStatus.Close:
                    RemoveBinder(args.RecordId, true);
                    return;

                case BinderManagementStatus.CloseNoFocus:
                    // Same removal as Close but with dispose false, and the layout is saved
                    // afterwards.
                    RemoveBinder(args.RecordId, false);
                    break;

                case BinderManagementStatus.Select:
                    // Snapshots are shown by name in the main manager. Any other item is located
                    // by record id without suppressing the commit on tab change.
                    if (args.CVApplicationItem is CVSnapshot)
                    {
                        mainFormBinderTabbedManager.ShowSnapshot(args.CVApplicationItem.Name);
                    }
                    else
                    {
                        ShowBinder(args.RecordId, false);
                    }
                    break;

                default:
                    return;
            }

            // Reached for every handled status except Close.
            PrivaLiaAppClient.UserPrefsController.SaveBinderLayoutSettings();
        }

        /// <summary>
        /// Attached to every separate window. Binders are only unloaded from the closing window's
        /// own manager; that manager stays in binderTabbedManagerList here.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Without the right to close binders the window stays open with its binders.
            if (!PrivaLiaAppClient.AppClientBinderController.CloseBinderAction.HasPermission)
            {
                e.Cancel = true;
                return;
            }

            // The close is counted only after the permission check passes.
            PrivaLiaAppClient.AppClientBinderController.CloseBinderAction.TotalInvocations += 1;

            if (sender is AppClientBinderForm)
            {
                AppClientBinderForm binderForm = sender as AppClientBinderForm;
                // Detaches the activation handler that was added when the window was created.
                binderForm.Activated -= OnNewModalWindowActivated;
                if (binderForm.BinderTabbedManager != null)
                {
                    AppClientBinderTabbedManager tabbedManager = binderForm.BinderTabbedManager;

                    // The binders are collected first, so that unloading only begins after
                    // enumeration of TabbedGroups and MdiChildren has finished.
                    List<CVBinder> binderList = new List<CVBinder>();
                    foreach (TabbedGroup tabbedGroup in tabbedManager.TabbedGroups)
                    {
                        foreach (Form f in tabbedGroup.MdiChildren)
                        {
                            // Direct cast: every MDI child of this manager must be a BinderPanel,
                            // otherwise an InvalidCastException is thrown.
                            BinderPanel bf = (BinderPanel)f;
                            binderList.Add(bf.Binder.CVBinder);
                        }
                    }

                    foreach (CVBinder cvBinder in binderList)
                    {
                        // A binder is disposed only when no other manager, main or separate, still
                        // has a tab for its record. For example, if record 42 is open both here
                        // and in the main window, dispose is false: only this tab goes and the
                        // controller keeps the binder.
                        bool dispose = !BinderExistsInManager(cvBinder.RecordId, tabbedManager);
                        tabbedManager.UnloadBinder(cvBinder.RecordId, dispose);

                        if (dispose)
                        {
                            PrivaLiaAppClient.AppClientBinderController.UnloadBinder(cvBinder, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills in RecordId and ClassName from the binder, then appends the caller's setting. With
        /// a null binder the setting is discarded.
        /// </summary>
        private void SaveBinderLayoutSetting(List<BinderLayoutSetting> binderLayoutSettings, CVBinder cvBinder, BinderLayoutSetting binderLayoutSetting)
        {
            if (cvBinder != null)
            {
                binderLayoutSetting.RecordId = cvBinder.RecordId;
                binderLayoutSetting.ClassName = cvBinder.ClassName;
                binderLayoutSettings.Add(binderLayoutSetting);
            }
        }

        /// <summary>
        /// Builds the entry from the snapshot's SnapshotSetting rather than from the snapshot
        /// itself. A null snapshot adds nothing.
        /// </summary>
        private void SaveBookmarkLayoutSetting(List<BookmarkLayoutSetting> bookmarkLayoutSettings, CVSnapshot cvSnapshot, bool lastActive)
        {
            if (cvSnapshot != null)
            {
                BookmarkLayoutSetting bookmarkLayoutSetting = new BookmarkLayoutSetting()
                {
                    Name = cvSnapshot.SnapshotSetting.Name,
                    RecordId = cvSnapshot.SnapshotSetting.RecordId,
                    ClassName = cvSnapshot.SnapshotSetting.ClassName,
                    LastActive = lastActive
                };
                bookmarkLayoutSettings.Add(bookmarkLayoutSetting);
            }
        }

        /// <summary>
        /// Checks the main manager, then each separate manager, skipping the one that equals
        /// excludedTabbedManager. Passing a manager that is in neither place excludes nothing.
        /// </summary>
        private bool BinderExistsInManager(long recordId, AppClientBinderTabbedManager excludedTabbedManager)
        {
            if (!mainFormBinderTabbedManager.Equals(excludedTabbedManager) && mainFormBinderTabbedManager.ContainsBinderTab(recordId))
            {
                return true;
            }

            foreach (AppClientBinderTabbedManager binderTabbedManager in binderTabbedManagerList)
            {
                if (!binderTabbedManager.Equals(excludedTabbedManager) && binderTabbedManager.ContainsBinderTab(recordId))
                {
                    return true;
                }
            }

            return false;            
        }

        /// <summary>
        /// Calls UnloadBinder on every manager whether or not it holds the record. It then passes
        /// null to DisposeEmptyForms, so no empty window is spared.
        /// </summary>
        private void RemoveBinder(long recordId, bool dispose)
        {
            mainFormBinderTabbedManager.UnloadBinder(recordId, dispose);

            foreach (AppClientBinderTabbedManager binderTabbedManager in binderTabbedManagerList)
            {                
                binderTabbedManager.UnloadBinder(recordId, dispose);
            }
                
            DisposeEmptyForms(null);
        }

        /// <summary>
        /// Checks the main manager first, then the first separate manager holding the record, and
        /// brings its window forward. If no manager holds the record, nothing happens.
        /// suppressCommitOnTabChange reaches only the main manager's SelectBinder.
        /// </summary>
        private void ShowBinder(long recordId, bool suppressCommitOnTabChange = false)
        {
            if (mainFormBinderTabbedManager.ContainsBinderTab(recordId))
            {
                PrivaLiaAppClient.MainForm.Select();
                mainFormBinderTabbedManager.SelectBinder(recordId, suppressCommitOnTabChange);
            }
            else
            {
                foreach (AppClientBinderTabbedManager binderTabbedManager in binderTabbedManagerList)
                {
                    if (binderTabbedManager.ContainsBinderTab(recordId))
                    {
                        binderTabbedManager.MdiParent.Select();
                        binderTabbedManager.SelectBinder(recordId);
                        break;
                    }
                }
            }
        }

        private void LoadBinderInNewWindow(long recordId, bool topMost, bool modal, FormProperties formProperties, 
                                            string selectedSheet, DataSetCV contextDS)
        {
            // The manager joins the list before the window is shown, so it is already searched
            // while a modal window is open.
            AppClientBinderTabbedManager binderTabbedManager = new AppClientBinderTabbedManager(openInNewWindow: true);
            
            binderTabbedManagerList.Add(binderTabbedManager);

            binderTabbedManager.CloseButtonColor = System.Drawing.Color.Red;
            // Auto-commit requests from this window go to the data controller.
            binderTabbedManager.AutoCommitEvent += PrivaLiaAppClient.AppClientDataController.OnCommitData;

            AppClientBinderForm binderForm = new AppClientBinderForm(topMost, formProperties);
            binderForm.Activated += OnNewModalWindowActivated;
            binderForm.DragDrop += OnFormDragDrop;
            binderForm.DragEnter += OnFormDragEnter;
            binderForm.FormClosing += OnFormClosing;
            
            binderForm.AttachBinderTabbedManager(binderTabbedManager);
            // The record, sheet and context dataset are handed to the form after the manager is
            // attached, rather than loaded straight into the manager.
            binderForm.SetBinderInNewWindowSpecifics(recordId, selectedSheet, contextDS);

            // ShowDialog blocks until the window closes, and modal windows are not recorded in
            // currentForm. Only non-modal windows become the target of LoadInExisting here.
            if (modal)
            {
                binderForm.ShowDialog(PrivaLiaAppClient.MainForm);
            }
            else
            {
                binderForm.Show();
                currentForm = binderForm;
            }
        }

        /// <summary>
        /// Attached to every window created here, modal or not. When a window is activated and its
        /// active MDI child is a BinderPanel, that panel's binder becomes the controller's
        /// CurrentBinder.
        /// </summary>
        private void OnNewModalWindowActivated(object sender, EventArgs e)
        {
            if (sender is AppClientBinderForm)
            {
                AppClientBinderForm binderForm = (AppClientBinderForm)sender;
                if (binderForm.ActiveMdiChild != null && binderForm.ActiveMdiChild is BinderPanel)
                {
                    BinderPanel activeBinderPanel = (BinderPanel)binderForm.ActiveMdiChild;
                    PrivaLiaAppClient.AppClientBinderController.CurrentBinder = activeBinderPanel.Binder.CVBinder;
                }
            }
        }

        private void LoadBinderInExistingWindow(long recordId, string selectedSheet)
        {
            // Without a live current window, the request is silently dropped.
            if (currentForm != null && !currentForm.IsDisposed)
            {
                currentForm.BinderTabbedManager.LoadBinder(recordId, selectedSheet);
            }
        }

        /// <summary>
        /// Returns the list positions of managers with zero tab groups, in ascending order. For
        /// example, with managers [A empty, B, C empty] the result is [0, 2].
        /// </summary>
        private int[] GetEmptyForms()
        {
            ArrayList indicies = new ArrayList();
            for (int i = 0; i < binderTabbedManagerList.Count; i++)
            {
                AppClientBinderTabbedManager tabbedManager = binderTabbedManagerList[i] as AppClientBinderTabbedManager;
                if (tabbedManager != null && tabbedManager.TabbedGroups.Count == 0)
                {
                    indicies.Add(i);
                }
            }
            return indicies.ToArray(typeof(int)) as int[];
        }

        /// <summary>
        /// Works in two passes: it first collects the empty managers by index, then removes them.
        /// Removing them inside the index loop would shift later positions; in the [0, 2] example,
        /// removing A first would move C to index 1.
        /// </summary>
        private void DisposeEmptyForms(AppClientBinderForm initiatingForm)
        {
            int[] indicies = GetEmptyForms();
            ArrayList emptyForms = new ArrayList();

            foreach (int i in indicies)
            {
                AppClientBinderTabbedManager tabbedManager = binderTabbedManagerList[i] as AppClientBinderTabbedManager;

                if (tabbedManager != null)
                {
                    emptyForms.Add(tabbedManager);
                    Form mdiParent = tabbedManager.MdiParent;
                    // Every empty manager leaves the list, but the window of initiatingForm is not
                    // disposed here.
                    if (mdiParent != initiatingForm)
                    {
                        mdiParent.Dispose();   
                    }
                }
            }

            foreach (AppClientBinderTabbedManager tabbedManager in emptyForms)
            {
                binderTabbedManagerList.Remove(tabbedManager);   
            }            
        }

        /// <summary>
        /// Outside snapshot mode, it walks the sheet tabs of the main window's snapshot binder
        /// panel and keeps the sheets found by name in SnapshotList. Only the selected tab of a
        /// panel that is the main window's active child gets LastActive. In snapshot mode it adds
        /// only CurrentSnapshot, marked active, and only when the active child is the binder named
        /// by the SnapshotBinderName resource. Otherwise the list comes back empty.
        /// </summary>
        public List<BookmarkLayoutSetting> GetBookmarkLayoutSettings(LayoutState layoutState)
        {
            List<BookmarkLayoutSetting> bookmarkLayoutSettings = new List<BookmarkLayoutSetting>();
            if (layoutState != LayoutState.SnapshotMode)
            {
                //Main Form
                BinderPanel mainFormBinderPanel = mainFormBinderTabbedManager.GetSnapshotBinderPanel();
                if (mainFormBinderPanel != null)
                {
                    foreach (SheetTabPage sheetTabPage in mainFormBinderPanel.TabControl.TabPages)
                    {
                        // Lookup is by sheet name; sheets with no matching snapshot are skipped.
                        CVSnapshot cvSnapshot = PrivaLiaAppClient.AppClientBinderController.SnapshotList[sheetTabPage.Sheet.Name]  as CVSnapshot;
                        if(cvSnapshot != null)
                        {
                            bool lastActive = sheetTabPage.Equals(mainFormBinderPanel.TabControl.SelectedTab) && mainFormBinderPanel.Equals(PrivaLiaAppClient.MainForm.ActiveMdiChild);
                            SaveBookmarkLayoutSetting(bookmarkLayoutSettings, cvSnapshot, lastActive);
                        }
                    }
                }
            }
            else
            {
                //Popped Out snapshot.
                if (PrivaLiaAppClient.MainForm.ActiveMdiChild is BinderPanel)
                {
                    BinderPanel binderPanel = (BinderPanel)PrivaLiaAppClient.MainForm.ActiveMdiChild;
                    if (StringEval.IsEqualNoCase(binderPanel.Binder.CVBinder.Name, Resource.String("SnapshotBinderName")))
                    {
                        CVSnapshot cvSnapshot = PrivaLiaAppClient.AppClientBinderController.CurrentSnapshot;
                        if (cvSnapshot != null)
                        {
                            SaveBookmarkLayoutSetting(bookmarkLayoutSettings, cvSnapshot, true);
                        }
                    }
                }
            }
            
            return bookmarkLayoutSettings;
        }

        /// <summary>
        /// The main-window pass records entries only in snapshot mode, and the separate-window pass
        /// only outside it. In snapshot mode it saves every main-window binder and dashboard except
        /// the active child and the snapshot binder. Because the active child is excluded, every
        /// entry recorded in that pass has LastActive false.
        /// </summary>
        public List<BinderLayoutSetting> GetBinderLayoutSettings(LayoutState layoutState)
        {
            List<BinderLayoutSetting> binderLayoutSettings = new List<BinderLayoutSetting>();

            //main form and snapshot.
            if (mainFormBinderTabbedManager.TabbedGroups.Count > 0)
            {
                foreach (TabHost tabHost in mainFormBinderTabbedManager.TabGroupHosts)
                {
                    foreach (TabPageAdv tabPage in tabHost.MDITabPanel.TabPages)
                    {
                        CVBinder cvBinder = null;
                        bool lastActive = false;
                        if (tabPage.Tag is BinderPanel)
                        {
                            var binderPanel = (BinderPanel)tabPage.Tag;
                            lastActive = binderPanel.Equals(PrivaLiaAppClient.MainForm.ActiveMdiChild);

                            //we want to save Snapshot binders from main form as records instead
                            if (!StringEval.IsEqualNoCase(binderPanel.Binder.CVBinder.Name, Resource.String("SnapshotBinderName")))
                            {
                                if (layoutState == LayoutState.SnapshotMode)
                                {
                                    //when opening the operation to create snapshot, 
                                    //record all opened binders to be restored
                                    //when Snapshot Mode is OFF
                                    if (!binderPanel.Equals(PrivaLiaAppClient.MainForm.ActiveMdiChild))
                                    {
                                        cvBinder = binderPanel.Binder.CVBinder;
                                    }
                                }
                            }
                        }
                        else if (tabPage.Tag is DashboardPanel)
                        {
                            var dashboardPanel = (DashboardPanel)tabPage.Tag;
                            lastActive = dashboardPanel.Equals(PrivaLiaAppClient.MainForm.ActiveMdiChild);

                            if (layoutState == LayoutState.SnapshotMode)
                            {
                                //when opening the operation to create snapshot, 
                                //record all opened dashboards to be restored
                                //when Snapshot Mode is OFF
                                if (!dashboardPanel.Equals(PrivaLiaAppClient.MainForm.ActiveMdiChild))
                                {
                                    // A dashboard is recorded as a new DashboardBinder, so its
                                    // record id and class name come from that object, not from the
                                    // panel.
                                    cvBinder = new DashboardBinder();
                                }
                            }
                        }

                        if (cvBinder != null)
                        {
                            BinderLayoutSetting binderLayoutSetting = new BinderLayoutSetting(BinderManagementStatus.ShowInMainBinder)
                            {
                                LastActive = lastActive
                            };

                            SaveBinderLayoutSetting(binderLayoutSettings, cvBinder, binderLayoutSetting);
                        }
                    }
                }
            }
            
            //Popped Out
            if (layoutState != LayoutState.SnapshotMode)
            {
                // A window's status is LoadInNewTopMost when it stays on top, otherwise
                // LoadInNewModal when it is modal, otherwise LoadInNew. The context dataset is
                // never recorded, so LoadInNewModalWithDataSet is never produced. Managers whose
                // MdiParent is not an AppClientBinderForm are skipped.
                foreach (AppClientBinderTabbedManager tabbedManager in binderTabbedManagerList)
                {
                    if (tabbedManager.TabbedGroups.Count > 0)
                    {
                        AppClientBinderForm binderForm = tabbedManager.MdiParent as AppClientBinderForm;
                        
                        // Default to the state:   e.g. opened via the default way and has no dataset
                        var binderManagementStatus = BinderManagementStatus.LoadInNew;
                        
                        if (binderForm != null)
                        {
                            // opened via 'Pop Out Window::Topmost - New Modal'
                            if (binderForm.StayOnTop)
                            {
                                binderManagementStatus = BinderManagementStatus.LoadInNewTopMost;
                            }
                                // opened via 'Pop Out Window::Modal - New Modal'
                            else if (binderForm.Modal)
                            {
                                binderManagementStatus = BinderManagementStatus.LoadInNewModal;
                            }

                            foreach (TabbedGroup tabbedGroup in tabbedManager.TabbedGroups)
                            {
                                foreach (Form f in tabbedGroup.MdiChildren)
                                {
                                    BinderPanel bf = (BinderPanel)f;
                                    // Each binder gets its own FormProperties, built from the
                                    // window's current size, location and state. Binders sharing a
                                    // window therefore repeat the same values.
                                    var formProperties = new FormProperties(binderForm.Size, binderForm.Location, binderForm.WindowState);
                                    var binderLayoutSetting = new BinderLayoutSetting(binderManagementStatus, formProperties);
                                    SaveBinderLayoutSetting(binderLayoutSettings, bf.Binder.CVBinder, binderLayoutSetting);
                                }
                            }
                        }
                    }
                }
            }

            return binderLayoutSettings;
        }

        /// <summary>
        /// Asks the main window first, then each separate manager, and stops at the first that
        /// reports the sheet as active.
        /// </summary>
        public bool IsActiveSheetInBinder(SheetBase sheet)
        {
            if (PrivaLiaAppClient.MainForm.IsActiveSheetInBinder(sheet))
            {
                return true;
            }

            foreach (AppClientBinderTabbedManager tabbedManager in binderTabbedManagerList)
            {
                if (tabbedManager.IsActiveSheetInBinder(sheet))
                {
                    return true;
                }
            }
            return false;
        }

        public SheetBase GetActiveSheet()
        {
            SheetBase mainFormActiveSheet = PrivaLiaAppClient.MainForm.GetActiveSheet();
            Form activeForm = Form.ActiveForm;

            // "ActiveForm" returns "null" if the PrivaLia Main Form does not currently have focus.
            // Return the Sheet on the Main Form.
            if (activeForm == PrivaLiaAppClient.MainForm || activeForm == null && PrivaLiaAppClient.MainForm.ContainsFocus)
            {
                if (mainFormActiveSheet != null)
                {
                    return mainFormActiveSheet;
                }
            }

            // Also, check in Form inside Tabbed Manager
            foreach (AppClientBinderTabbedManager tabbedmanager in binderTabbedManagerList)
            {
                if (tabbedmanager.MdiParent is AppClientBinderForm)
                {
                    AppClientBinderForm form = (AppClientBinderForm)tabbedmanager.MdiParent;
                    // The same rule is applied to each separate window, and the first one with a
                    // non-null active sheet wins.
                    if (form == activeForm || activeForm == null && form.ContainsFocus)
                    {
                        SheetBase retSheet = form.GetActiveSheet();
                        if (retSheet != null)
                        {
                            return retSheet;
                        }
                    }
                }
            }
            // Return the Sheet on the Main Form.
            if (PrivaLiaAppClient.MainForm == null) return null;
            // Fallback used when no focused window supplied a sheet. It can return the main
            // window's sheet even though the main window lacks focus, or null.
            return PrivaLiaAppClient.MainForm.GetActiveSheet();
        }
    }
}

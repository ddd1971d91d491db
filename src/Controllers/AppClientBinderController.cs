/*
 * Manages the client's open binders and snapshots. It finds binders by class name, loads and
 * unloads them in BinderList, and reports every change to the UI by raising
 * ApplicationItemStatusEvent with a BinderManagementStatus and the item concerned. Loaded
 * snapshots are kept apart in snapshotList, keyed by name. They are treated as one binder with
 * record id SnapshotBinderId, and that binder is unloaded when the last snapshot goes. The
 * LinkSheet overloads resolve class names, pick an open status and go through LoadCurrentBinder,
 * which in single-window mode may close every binder first. Most methods act on the inherited
 * CurrentBinder or CurrentSnapshot, so callers set these (SetCurrentBinder, SetCurrentSnapshot,
 * SetCurrentAppItem) before calling load, show, hide or unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Application;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppClient.Actions;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.UI;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.EventArguments;
using PrivaLia.AppSpec.Framework;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.BinderActions;
using PrivaLia.AppUICommon.Actions.IconActions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUIWinForm.Mapping;
using PrivaLia.Application;
using PrivaLia.Application.Catalogs;
using PrivaLia.Application.Navigation;
using PrivaLia.Application.Binders;
using PrivaLia.Application.Reports;
using PrivaLia.DB.Core;
using PrivaLia.Security;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;
using PrivaLia.EventArguments;
using CVBinder = PrivaLia.AppUICommon.Application.Binders.CVBinder;

namespace PrivaLia.AppClient.Controllers
{
    public class AppClientBinderController : BinderController
    {
        #region Private Fields

        #region Internally Used Hack Shortcuts that are Thrown Away too

        /// <summary>
        /// Loaded binders keyed by record id. IsBinderLoaded, GetBinder, the close methods and
        /// NumberLoadedBinders all read this one collection, so a binder counts as open only once
        /// LoadBinder has put it here.
        /// </summary>
        private AppClientBinderDictionary binderList = new AppClientBinderDictionary();
        /// <summary>
        /// Loaded snapshots, mapping each snapshot name to its CVSnapshot. Names must stay unique
        /// because ListDictionary.Add throws on a duplicate key. While this is non-empty,
        /// HasDisplayedBinders reports true even if BinderList shows nothing.
        /// </summary>
        private ListDictionary snapshotList = new ListDictionary();
        /// <summary>
        /// Record id that stands for the binder holding the snapshots. IsCurrentBinderLoaded treats
        /// it as loaded without a BinderList entry, and UnloadCurrentBinder clears snapshotList
        /// instead of unloading when the current binder has this id.
        /// </summary>
        private const long SnapshotBinderId = 0;

        /// <summary>
        /// Name and class name of the folder catalog that InitApplicationItemList adds when no
        /// top-level catalog with this name exists. ReportsCatalogExists compares against it
        /// ignoring case.
        /// </summary>
        public const string ReportsCatalogName = "Reports";

        /// <summary>
        /// Raised by SetCurrentBinder(CVBinder) and SetCurrentSnapshot with the name and
        /// description of the newly current item. Handlers are attached only through
        /// InitUpdateHelpEventHandlers.
        /// </summary>
        private event UpdateHelpEventHandler UpdateHelpEvent;
        /// <summary>
        /// Main notice to the UI for load, show, hide, close and snapshot changes. Every raise is
        /// guarded by a null check, so with no subscriber the list changes still happen but nothing
        /// is told. UnloadBinder invokes the handlers one by one so it can skip some of them.
        /// </summary>
        public event ApplicationItemStatusEventHandler ApplicationItemStatusEvent;
        /// <summary>
        /// Modifier keys recorded for the next binder open. SetBinderLayoutSettings sets them
        /// through SetKeysFromBinderStatus just before it invokes OpenBinderNewWindowAction.
        /// </summary>
        private Keys keys = Keys.None;

        /// <summary>
        /// Both action fields stay null until InitializeActions creates them, and the matching
        /// properties return them as they are.
        /// </summary>
        private AppClientOpenBinderNewWindowAction openBinderNewWindowAction;
        private AppClientRenameReportAction renameReportAction;

        #endregion

        #endregion

        public AppClientBinderController()
        {
            // Replaces the inherited print manager. LinkSheetInternal calls its Print or PrintAll
            // after a binder has been loaded.
            PrintManager = new AppClientPrintManager();
        }

        #region Implement Customer Data Member Fields

        /// <summary>
        /// Hash list of snapshots
        /// </summary>
        public ListDictionary SnapshotList
        {
            get { return snapshotList; }
        }

        public Keys Keys
        {
            get
            {
                return keys;
            }
            set
            {
                keys = value;
            }
        }

        public AppClientBinderDictionary BinderList
        {
            get
            {
                return this.binderList;
            }
        }

        public bool HasReportsBinder
        {
            get;
            set;
        }

        public override OpenBinderNewWindowAction OpenBinderNewWindowAction
        {
            // Returns the client-specific action created in InitializeActions, or null if that has
            // not run yet.
            get { return openBinderNewWindowAction; }
        }

        public AppClientRenameReportAction RenameReportAction
        {
            get { return renameReportAction; }
        }

        public override UpdateHelpEventHandler UpdateHelpEventHandler
        {
            get
            {
                // Forwards the client's shared handler instead of keeping a handler of its own, so
                // every controller instance reports to the same place.
                return PrivaLiaAppClient.UpdateHelpEventHandler;
            }
        }

        public override UIActivityCompletedHandler UIActivityCompletedHandler
        {
            get
            {
                return PrivaLiaAppClient.UIActivityCompletedHandler;
            }
        }

        #endregion

        #region Public Class Members

        public override void ExportReport(ReportExportType exportFormat)
        {
            // Nothing is exported while the current report is inactive. A cancelled dialog returns
            // null, which fails HasValue, so no file is written. A format missing from the switch
            // writes nothing. Any exception from writing is logged as an error naming the file and
            // is not rethrown to the caller.
            if (CurrentReport.State != DataDynamics.ActiveReports.ActiveReport.ReportState.Inactive)
            {
                string fileName = GetExportFileName(exportFormat);
                if (StringEval.HasValue(fileName))
                {
                    try
                    {
                        // The wait cursor object is disposed at the end of the using block, which
                        // also happens when an export throws.
                        using (new WinFormCore.WaitCursorCV())
                        {
                            switch (exportFormat)
                            {
                                case ReportExportType.PDF:
                                    CurrentReport.OutputAsPDF(fileName);
                                    break;
                                case ReportExportType.HTML:
                                    CurrentReport.OutputAsHTML(fileName);
                                    break;
                                case ReportExportType.RTF:
                                    CurrentReport.OutputAsRTF(fileName);
                                    break;
                                case ReportExportType.Excel:
                                    CurrentReport.OutputAsExcel(fileName);
                                    break;
                                case ReportExportType.Text:
                                    CurrentReport.OutputAsText(fileName);
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AppClientInstrumentor.AppClientMessages.Error(string.Format("There was an Error exporting the report to {0}. {1}", fileName, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Gets export file name
        /// </summary>
        /// <param name="format">the format identifier</param>
        private string GetExportFileName(ReportExportType format)
        {
            // The dialog is disposed on both return paths because both are inside the using block.
            using (SaveFileDialog exportDlg = new SaveFileDialog())
            {
                exportDlg.OverwritePrompt = true;
                exportDlg.ValidateNames = true;
                // The dialog's FilterIndex is 1-based, so the enum value plus one picks the
                // matching filter entry: the ReportExport.Filter resource lists one filter per
                // format in ReportExportType order; its first pattern gives the default extension.
                exportDlg.FilterIndex = (int)format + 1;
                exportDlg.Filter = Resource.String("ReportExport.Filter");
                // The filter string alternates description and pattern, so the pattern for a
                // format sits at index format*2+1. For example, format value 1 reads index 3; a
                // pattern of "*.x;*.y" is split to "*.x" and trimmed to "x".
                exportDlg.DefaultExt = exportDlg.Filter.Split('|')[(int)format * 2 + 1].Split(';')[0].TrimStart('*', '.');
                // The title resource is formatted with the enum name of the format, such as PDF or
                // Excel.
                exportDlg.Title = Resource.String("ReportExport.Title", format.ToString());
                if (exportDlg.ShowDialog() == DialogResult.OK)
                {
                    return exportDlg.FileName;
                }

                // Null on cancel; ExportReport then skips the export.
                return null;
            }
        }

        /// <summary>
        /// Gets a valid snapshot name
        /// </summary>
        private string GetSnapshotName(string sheetName, bool useDate)
        {
            // Proposes a name, lets the user edit it in SnapshotRenameDlg, then makes it unique.
            // An empty string means the user cancelled, and CreateSnapshot checks HasValue to
            // stop.
            SnapshotRenameDlg dlg = new SnapshotRenameDlg();

            string newSnapshotName;

            if (useDate)
            {
                // The proposal is the sheet name followed by the local current time in
                // parentheses. DateTime's default formatting follows the current culture, so the
                // text varies by locale.
                newSnapshotName = string.Format("{0} ({1})", sheetName, System.DateTime.Now);
            }
            else
            {
                newSnapshotName = sheetName;
            }

            dlg.SnapShotName = newSnapshotName;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                newSnapshotName = dlg.SnapShotName;
            }
            else
            {
                // Cancelling returns at once, so the uniqueness loop runs only for an accepted
                // name.
                return string.Empty;
            }

            // If the chosen name is already used by a loaded or a stored snapshot, the name is changed
            // with StringUtil.IncrementStr4 until it is unique. This keeps snapshotList keys distinct,
            // because ListDictionary.Add throws on a duplicate key, and keeps stored bookmarks.
            while (snapshotList.Contains(newSnapshotName) || PrivaLiaAppClient.UserBookmarks.Bookmarks.ContainsKey(newSnapshotName))
            {
                newSnapshotName = StringUtil.IncrementStr4(newSnapshotName);
            }

            return newSnapshotName;
        }

        /// <summary>
        /// Resolves the binder by class name and chooses a status from two flags. Context without
        /// modal gives OpenBinderWithContext; no context without modal gives OpenBinder; modal with
        /// context gives ConfigBinderURL; modal without context gives OpenBinderNewWindow. An
        /// unknown binder name does nothing.
        /// </summary>
        private void LinkSheetInternal(string binderName, string sheetName, GoToSheetEventArgs.PrintOption printOption, DataSetCV contextDS, bool useModalWindow)
        {
            CVBinder binder = BindersAssemblyManager.GetBinder(binderName);
            if (binder != null)
            {
                // CurrentBinder is set before the loaded check below, so it has already changed
                // even when the modal open is refused.
                CurrentBinder = binder;
                BinderManagementStatus status = BinderManagementStatus.OpenBinderWithContext;
                if (contextDS == null)
                {
                    status = BinderManagementStatus.OpenBinder;
                }
                if (useModalWindow)
                {
                    // A modal open of a binder that is already loaded is refused with a message.
                    // Nothing is loaded or printed in that case.
                    if (PrivaLiaAppClient.AppClientBinderController.IsBinderLoaded(binder.RecordId))
                    {
                        WinFormCore.MessageBoxCV.Show(Resource.String("BinderSheetAlreadyLoaded.Text", sheetName, binderName, "\n\n"));
                        return;
                    }
                    status = BinderManagementStatus.ConfigBinderURL;
                    if (contextDS == null)
                    {
                        status = BinderManagementStatus.OpenBinderNewWindow;
                    }
                }
                // Printing runs only after the load, so PrintManager acts on the sheet that the
                // load just selected.
                LoadCurrentBinder(status, sheetName, contextDS);
                if (printOption == GoToSheetEventArgs.PrintOption.Print)
                {
                    PrintManager.Print();
                }
                else if (printOption == GoToSheetEventArgs.PrintOption.PrintAll)
                {
                    PrintManager.PrintAll();
                }
            }
        }

        /// <summary>
        /// Initialize the events here
        /// </summary>
        /// <param name="applicationItemStatusEvent"></param>
        public void InitApplicationItemStatusEventHandler(ApplicationItemStatusEventHandler applicationItemStatusEvent)
        {
            // Each call adds another subscription, so passing the same handler twice makes it run
            // twice per raise.
            ApplicationItemStatusEvent += applicationItemStatusEvent;
        }

        #region Internal Methods
        #region Snapshote Hack stuff

        /// <summary>
        /// Shared by DeleteSnapshot and CloseSnapshot. Only the status passed to the UI differs.
        /// </summary>
        private void UnloadDeleteSnapshot(BinderManagementStatus status)
        {
            string snapName = CurrentSnapshot.Name;
            // The snapshot binder is removed together with the last remaining snapshot, checked
            // before Remove: a count of 1 holding the snapshot being closed.
            if (snapshotList.Count <= 1 && snapshotList.Contains(snapName))
            {
                UnloadSnapshotBinder();
            }
            // Removing a name that is not in the ListDictionary does nothing, so closing an
            // unlisted snapshot still raises the event below.
            snapshotList.Remove(snapName);
            if (ApplicationItemStatusEvent != null)
            {
                // CurrentSnapshot is not cleared, so the event carries the snapshot that was just
                // removed.
                ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(status, CurrentSnapshot));
            }
        }

        private void UnloadSnapshotBinder()
        {
            // With no snapshots loaded this returns early, so the snapshot binder is not unloaded
            // and no close event is raised.
            if (snapshotList.Count == 0)
            {
                return;
            }
            snapshotList.Clear();
            BinderList.UnloadBinder(SnapshotBinderId);
            if (ApplicationItemStatusEvent != null)
            {
                // The close notice carries a freshly constructed CVBinder, not the binder from
                // BinderList.
                ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.CloseSelectedBinder, new PrivaLia.AppUICommon.Application.Binders.CVBinder()));
            }

        }

        #endregion

        private void SetCurrentBinderFormProperties(FormProperties formProperties)
        {
            // With no current binder the saved form properties are dropped.
            if (CurrentBinder == null)
            {
                return;
            }
            CurrentBinder.FormProperties = formProperties;
        }

        private void SetKeysFromBinderStatus(BinderManagementStatus status)
        {
            // Layout statuses map to keys: OpenBinderTab to Control, OpenBinderNewWindow to Shift
            // with Control, and every other status resets Keys to None.
            switch (status)
            {
                case BinderManagementStatus.OpenBinderTab:
                    Keys = Keys.Control;
                    break;
                case BinderManagementStatus.OpenBinderNewWindow:
                    Keys = Keys.Shift | Keys.Control;
                    break;
                default:
                    Keys = Keys.None;
                    break;
            }
        }

        /// <summary>
        /// Closes all binders, except the current one if specified.
        /// </summary>
        private bool CloseAllBinders(bool closeCurrentBinder)
        {
            // IsClosing is true for the whole pass so other code can tell a bulk close is under
            // way. The result is false if any binder refused to unload; the rest are still tried.
            bool ret = true;
            IsClosing = true;

            // The binders are copied out first, so that UnloadBinder, which changes BinderList,
            // does not run while its Values are being enumerated.
            ArrayList list = new ArrayList(this.BinderList.Keys.Count);
            // -1 is used when there is no current binder. When the current binder is kept, only a
            // binder whose id is -1 is then skipped.
            long currentBinderId = -1;
            if (CurrentBinder != null)
            {
                currentBinderId = CurrentBinder.RecordId;
            }
            using (new WinFormCore.WaitCursorCV())
            {
                foreach (Binder b in this.BinderList.Values)
                {
                    list.Add(b.CVBinder);
                }
                foreach (PrivaLia.AppUICommon.Application.Binders.CVBinder b in list)
                {
                    // The condition reduces to closeCurrentBinder or the id differing from the
                    // current one. For example, with closeCurrentBinder false and current id 7,
                    // every binder except id 7 is closed.
                    if (closeCurrentBinder || (!closeCurrentBinder && b.RecordId != currentBinderId))
                    {
                        if (this.BinderList.UnloadBinder(b.RecordId))
                        {
                            // A close notice goes out only for a binder that really unloaded.
                            if (ApplicationItemStatusEvent != null)
                            {
                                ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.CloseSelectedBinder, b));
                            }
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
            }
            IsClosing = false;

            return ret;
        }

        /// <summary>
        /// Adds all of the "Binders" to the app model
        /// </summary>
        private void AddBinders(CVCatalogGroup cvCatalogGroup)
        {
            PrivaLia.AppUICommon.Application.Binders.CVBinder binder;
            // Names that do not resolve to a binder are skipped, and so are binders the current
            // user cannot read. Each binder that is kept gets its UI setting created before it is
            // added to ApplicationItems.
            foreach (string s in cvCatalogGroup.BinderList)
            {
                binder = BindersAssemblyManager.GetBinder(s);
                if (binder != null)
                {
                    if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(binder.RecordId).CanRead)
                    {
                        PrivaLiaAppClient.UISettings.CreateBinderSetting(binder.RecordId, s, binder.GetSheetClassNames(), binder.SuggestedStartMode, binder.SuggestedSheetName);
                        ApplicationItems.AddBinder(binder);
                    }
                }
            }
        }

        /// <summary>
        /// Used to determine if the dashboard is visible
        /// </summary>
        public override bool IsDashboardVisible()
        {
            // The dashboard counts as visible exactly when its binder is in BinderList.
            return IsBinderLoaded(DashboardBinderId);
        }

        public string GetFormatText()
        {
            // Builds the window caption from the fixed prefix, then the binder name, then the
            // sheet name in parentheses. For example, binder Sales with sheet Summary appends
            // "Sales (Summary)". With neither present, only the prefix is returned.
            StringBuilder result = new StringBuilder("PrivaLia ");
            if (CurrentBinder != null)
            {
                result.Append(CurrentBinder.Name);
            }
            if (CurrentSheet != null)
            {
                result.Append(string.Format(" ({0})", CurrentSheet.Name));
            }

            return result.ToString();
        }

        public override void SetCurrentAppItem(CVApplicationItem currentAppItem)
        {
            // CurrentApplicationItem is always set. Only binder and snapshot items also update
            // CurrentBinder or CurrentSnapshot; other item types change nothing else.
            CurrentApplicationItem = currentAppItem;
            if (currentAppItem is CVBinder)
            {
                SetCurrentBinder(currentAppItem as CVBinder);
            }
            else if (currentAppItem is CVSnapshot)
            {
                SetCurrentSnapshot(currentAppItem as CVSnapshot);
            }
        }

        public void SetCurrentBinder(CVBinder cvBinder)
        {
            if (cvBinder != null)
            {
                // A binder with the same record id keeps the existing instance. On a real change,
                // a current sheet that is not in the new binder's SheetList is cleared so that it
                // cannot point into another binder.
                if (CurrentBinder == null || CurrentBinder.RecordId != cvBinder.RecordId)
                {
                    CurrentBinder = cvBinder;
                    if (CurrentSheet != null && !CurrentBinder.SheetList.Contains(CurrentSheet))
                    {
                        CurrentSheet = null;
                    }
                }

                // The help notice is raised even when the binder did not change, and it reads the
                // kept CurrentBinder, not the argument.
                if (UpdateHelpEvent != null)
                {
                    UpdateHelpEvent(this, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.Binder, CurrentBinder.Name, CurrentBinder.Description));
                }
            }
            else
            {
                CurrentBinder = null;
            }
        }

        #region System Binder overrides

        public override void AddSystemConfigBinder(CVCatalogGroup cvCatalogGroup)
        {
            // Same rights check and setup as AddBinders, applied to the user administration
            // binder. The catalog group argument is not read.
            if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(UserAdminBinder.RecordId).CanRead)
            {
                PrivaLiaAppClient.UISettings.CreateBinderSetting(UserAdminBinder.RecordId, UserAdminBinder.Name, UserAdminBinder.GetSheetClassNames(),
                                                                 UserAdminBinder.SuggestedStartMode, UserAdminBinder.SuggestedSheetName);
                ApplicationItems.AddBinder(UserAdminBinder);
            }
        }

        public override void AddRulesBinder(CVCatalogGroup cvCatalogGroup)
        {
            // Same pattern for the rules binder. It is added only when the user can read its
            // record id.
            if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(RulesBinder.RecordId).CanRead)
            {
                PrivaLiaAppClient.UISettings.CreateBinderSetting(RulesBinder.RecordId, RulesBinder.Name, RulesBinder.GetSheetClassNames(),
                                                                 RulesBinder.SuggestedStartMode, RulesBinder.SuggestedSheetName);
                ApplicationItems.AddBinder(RulesBinder);
            }
        }

        #endregion

        public void SetCurrentSnapshot(CVSnapshot cvSnapshot)
        {
            if (cvSnapshot != null)
            {
                // Matches decides whether the argument replaces the current snapshot. A matching
                // snapshot leaves the existing instance in place.
                if (CurrentSnapshot == null || !CurrentSnapshot.Matches(cvSnapshot))
                {
                    CurrentSnapshot = cvSnapshot;
                }

                if (UpdateHelpEvent != null)
                {
                    // The help text for a snapshot is the rich-text description stored in its
                    // SnapshotSetting.
                    UpdateHelpEvent(this, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.Snapshot, CurrentSnapshot.Name, CurrentSnapshot.SnapshotSetting.RichTextContextDesc));
                }
            }
            else
            {
                CurrentSnapshot = null;
            }
        }

        /// <summary>
        /// Binder overload: it takes the binder's CVBinder and raises ShowBinder instead of a help
        /// notice. It does not clear CurrentSheet.
        /// </summary>
        public void SetCurrentBinder(Binder binder)
        {
            if (binder != null)
            {
                if (CurrentBinder == null || CurrentBinder.RecordId != binder.RecordId)
                {
                    this.CurrentBinder = binder.CVBinder;
                }
                if (this.ApplicationItemStatusEvent != null)
                {
                    this.ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.ShowBinder, binder.CVBinder));
                }
            }
            else
            {
                this.CurrentBinder = null;
            }
        }

        public bool IsBinderLoaded(long recordId)
        {
            // Checks BinderList only, so the snapshot binder id is not reported loaded here,
            // unlike in IsCurrentBinderLoaded.
            return binderList.Contains(recordId);
        }

        public Binder GetBinder(long recordId)
        {
            // The as cast yields null when the stored entry is not a Binder.
            return BinderList[recordId] as Binder;
        }

        public Binder GetBinderForSheet(SheetBase sheet)
        {
            return BinderList.GetBinderForSheet(sheet);
        }

        public Binder SetBinderLayoutSettings(List<BinderLayoutSetting> binderLayoutSettings)
        {
            // Restores saved binder windows in list order and returns the loaded binder marked
            // last active, or null. Each setting is opened one of three ways: OpenBinder status
            // goes through OpenBinderAction, the first other setting through
            // OpenBinderNewWindowAction with its form properties and keys, and later ones through
            // OpenBinderSpecificWindowAction. For example, [A OpenBinder, B, C LastActive] opens
            // A, then B in a new window, then C in a specific window, and returns C if it loaded.
            long lastActiveBinderId = 0;
            bool isBinderLoaded;
            bool isFirstTabBinder = true;
            foreach (BinderLayoutSetting setting in binderLayoutSettings)
            {
                // Null entries are skipped and do not use up the first-window slot.
                if (setting == null)
                    continue;                
                isBinderLoaded = (setting.Status == BinderManagementStatus.OpenBinder);
                PrivaLia.AppUICommon.Application.Binders.CVBinder binder;

                // The dashboard and rules binders are matched by record id because they are not
                // looked up by class name; every other setting is resolved by class name.
                if (setting.RecordId == DashboardBinderId)
                {
                    binder = DashboardBinder;
                }
                else if (setting.RecordId == RulesBinderId)
                {
                    binder = RulesBinder;
                }
                else
                {
                    binder = BindersAssemblyManager.GetBinder(setting.ClassName);
                }
                if (binder != null)
                {
                    if (setting.LastActive)
                    {
                        // When several settings are marked LastActive, the last of them wins.
                        lastActiveBinderId = binder.RecordId;
                    }
                    // Each open action works on CurrentBinder, so it is set before the action is
                    // invoked.
                    SetCurrentBinder(binder);
                    if (isBinderLoaded)
                    {
                        OpenBinderAction.Invoke();
                    }
                    else if (isFirstTabBinder)
                    {
                        isFirstTabBinder = false;
                        SetCurrentBinderFormProperties(setting.FormProperties);
                        SetKeysFromBinderStatus(setting.Status);
                        OpenBinderNewWindowAction.Invoke();
                    }
                    else
                    {
                        OpenBinderSpecificWindowAction.Invoke();
                    }
                }
            }

            Binder actVisibleBinder = null;
            // Only a binder that actually ended up in BinderList is returned.
            if (binderList.Contains(lastActiveBinderId))
            {
                actVisibleBinder = binderList[lastActiveBinderId] as Binder;
            }
            return actVisibleBinder;
        }

        public CVSnapshot SetBookmarkLayoutSettings(List<BookmarkLayoutSetting> bookmarkLayoutSettings)
        {
            // Loads each saved bookmark that still exists in the user's bookmarks, in list order.
            // Missing names, and entries that are not SnapshotSettings, give null and are skipped.
            // CurrentSnapshot is left as the last snapshot loaded, and the return value is the
            // last one marked LastActive, or null.
            CVSnapshot lastActiveSnapshot = null;
            foreach (BookmarkLayoutSetting setting in bookmarkLayoutSettings)
            {
                SnapshotSetting snapshotSetting = PrivaLiaAppClient.UserBookmarks.Bookmarks[setting.Name, null] as SnapshotSetting;
                if (snapshotSetting != null)
                {                    
                    // LoadSnapshotAction works on CurrentSnapshot, so a new CVSnapshot is set
                    // there before the action is invoked.
                    CurrentSnapshot = new CVSnapshot(snapshotSetting);
                    LoadSnapshotAction.Invoke();
                    if (setting.LastActive)
                    {
                        lastActiveSnapshot = CurrentSnapshot;
                    }
                }
            }
            return lastActiveSnapshot;           
        }

        public override int NumberLoadedBinders()
        {
            // Snapshots are not counted because they live in snapshotList, not BinderList.
            return this.BinderList.Count;
        }

        
        #region Snapshote Methods
        public override void CreateSnapshot(string customSnapShotName)
        {
            // Nothing happens without a current sheet. An empty custom name proposes the sheet
            // name with the time; otherwise the custom name is proposed without a time. Both go
            // through the rename dialog and the uniqueness check.
            if (CurrentSheet != null)
            {
                using (new WinFormCore.WaitCursorCV())
                {
                    string snapshotName;
                    if (StringEval.IsEmpty(customSnapShotName))
                    {
                        snapshotName = GetSnapshotName(CurrentSheet.Name, true);
                    }
                    else
                    {
                        snapshotName = GetSnapshotName(customSnapShotName, false);
                    }
                    if (StringEval.HasValue(snapshotName))
                    {
                        // The snapshot records the sheet's record id and class name together with
                        // a context DataSet created from the sheet's current context, which is
                        // what LoadSnapshot later uses to rebuild the sheet.
                        SnapshotSetting setting = new SnapshotSetting(snapshotName, CurrentSheet.RecordId, CurrentSheet.ClassName, CurrentSheet.Context.CreateContextDS());
                        CVSnapshot snapshot = new CVSnapshot(setting);
                        if (ApplicationItemStatusEvent != null)
                        {
                            // Saving to user preferences, adding to snapshotList and raising the
                            // event all happen only when a subscriber is attached.
                            PrivaLiaAppClient.UserPrefsController.CreateSnapshot(snapshot);
                            // Added before the event is raised, so that the shown bookmark is the
                            // current one.
                            snapshotList.Add(snapshotName, snapshot);
                            ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.CreateSnapshot, snapshot));
                        }
                    }
                }
            }
        }

        public override void DeleteSnapshot()
        {
            if (CurrentSnapshot != null)
            {
                // The stored bookmark is deleted first; then the in-memory entry is removed and
                // the UI is told with DeleteSnapshot.
                PrivaLiaAppClient.UserPrefsController.DeleteSnapshot(CurrentSnapshot.Name);
                UnloadDeleteSnapshot(BinderManagementStatus.DeleteSnapshot);
            }
        }

        public override void LoadSnapshot()
        {
            if (CurrentSnapshot != null)
            {
                using (new WinFormCore.WaitCursorCV())
                {
                    // A snapshot that is already loaded is only shown again, with ShowBinder.
                    // Otherwise a fresh sheet is built from the saved class name, renamed to the
                    // snapshot name and registered. If the class does not resolve, nothing
                    // happens.
                    if (snapshotList.Contains(CurrentSnapshot.Name))
                    {
                        if (ApplicationItemStatusEvent != null)
                        {
                            ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.ShowBinder, CurrentSnapshot));
                        }
                    }
                    else
                    {
                        Sheet sheet = BindersAssemblyManager.GetSheet(CurrentSnapshot.SnapshotSetting.ClassName);
                        if (sheet != null)
                        {
                            sheet.Name = CurrentSnapshot.Name;
                            sheet.SheetIcon = "SheetSnapshot";
                            // The sheet is renamed before it is registered, so the key is the
                            // snapshot name. The sheet object itself is not passed on; the event
                            // carries only CurrentSnapshot.
                            snapshotList.Add(sheet.Name, CurrentSnapshot);
                            if (ApplicationItemStatusEvent != null)
                            {
                                ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.LoadSnapshot, CurrentSnapshot));
                            }
                        }
                    }
                }
            }
        }

        public override void CloseSnapshot()
        {
            using (new WinFormCore.WaitCursorCV())
            {
                // Uses the CloseSnapshot status, so unlike DeleteSnapshot the stored bookmark
                // stays.
                UnloadDeleteSnapshot(BinderManagementStatus.CloseSnapshot);
            }
        }

        public override void CloseAllSnapshots()
        {
            using (new WinFormCore.WaitCursorCV())
            {
                // Clears every snapshot and unloads the snapshot binder in one step, with a single
                // close notice.
                UnloadSnapshotBinder();
            }
        }
        #endregion
        #endregion

        public override void InitializeActions()
        {
            // The client-specific actions are created after the base ones and added to the same
            // Actions list. Until this runs, OpenBinderNewWindowAction and RenameReportAction
            // return null.
            base.InitializeActions();
            this.openBinderNewWindowAction = new AppClientOpenBinderNewWindowAction(this);
            this.renameReportAction = new AppClientRenameReportAction(this);
            Actions.AddRange(new BaseAction[] { 
                                       this.openBinderNewWindowAction,
                                       this.renameReportAction});
        }

        public override void LoadCurrentBinder(BinderManagementStatus status, string selectedSheet, DataSetCV contextDS)
        {
            // With no current binder, an error is logged and nothing is loaded.
            if (CurrentBinder != null)
            {
                using (new WinFormCore.WaitCursorCV())
                {
                    // before anything can be shown in the binder, the user must have read rights
                    if (!CurrentBinder.CanView())
                    {
                        AppClientInstrumentor.AppClientMessages.Warning(
                            string.Format("An attempt was made to open a binder ({0}) but the user doesn't have security permissions to view the binder.",
                            CurrentBinder.Name));
                        return;
                    }
                    // A new-window open (normal, on top or modal) or a ConfigBinderURL open adds a window
                    // and never replaces the existing ones, so those statuses skip the close-all step.
                    if (PrivaLiaAppClient.UISettings.BinderManagementMode == WindowManagementMode.SingleWindow
                        && status != BinderManagementStatus.Normal && status != BinderManagementStatus.NewWindow
                        && status != BinderManagementStatus.OpenBinderNewWindow
                        && status != BinderManagementStatus.ConfigBinderURL
                        && !IsCurrentBinderLoaded())
                    {
                        // Need to close all the binders before opening the new one in the first tab
                        CVBinder binder = CurrentBinder;
                        // If any binder refuses to close, the load is abandoned. Binders that did
                        // close stay closed.
                        if (!CloseAllBinders())
                        {
                            return;
                        }
                        // The binder is saved before the close and restored afterwards, so the
                        // load below uses the binder that was requested.
                        CurrentBinder = binder;
                    }
                    // Loading happens before the event, so handlers already find the binder in
                    // BinderList.
                    this.BinderList.LoadBinder(this.CurrentBinder);

                    if (this.ApplicationItemStatusEvent != null)
                    {
                        ApplicationItemStatusEventArgs ie = new ApplicationItemStatusEventArgs(status, CurrentBinder);
                        // The context DataSet is passed even when null. SelectedSheet is set only
                        // for a non-empty name, leaving the args default otherwise.
                        ie.ContextDS = contextDS;                        
                        if (StringEval.HasValue(selectedSheet))
                        {
                            ie.SelectedSheet = selectedSheet;
                        }
                        this.ApplicationItemStatusEvent(this, ie);
                    }
                }
            }
            else
            {
                AppClientInstrumentor.AppClientMessages.Error("No binder was identified to be loaded.");
            }
        }

        public override void LinkSheet(string binderName, string sheetName, RuleTrigger ruleTrigger, bool commitData)
        {
            // Pending data is committed before navigating away. The call then continues with no
            // print, no context and no modal window.
            if (commitData)
            {
                PrivaLiaAppClient.AppClientDataController.CommitData(true);
            }

            this.LinkSheet(binderName, sheetName, GoToSheetEventArgs.PrintOption.DoNotPrint, null, ruleTrigger, false);
        }

        public override void LinkSheetByClassName(string binderName, string sheetName)
        {
            // The names are used directly as class names, so this path skips name resolution and
            // rule triggers.
            LinkSheetInternal(binderName, sheetName, GoToSheetEventArgs.PrintOption.DoNotPrint, null, false);
        }
        
        public override void LinkSheet(string binderName, string sheetName, GoToSheetEventArgs.PrintOption printOption, DataSetCV contextDS, RuleTrigger ruleTrigger, bool useModalWindow)
        {
            // The rule trigger runs before navigation, and only when the rules engine accepts it
            // in InitializeRuleTrigger.
            if (ruleTrigger != null)
            {
                if (CVEngine.Instance.RulesEngine.InitializeRuleTrigger(ruleTrigger))
                {
                     CVEngine.Instance.RulesEngine.Invoke(ruleTrigger);
                }
            }
            string binderClassName = BindersAssemblyManager.GetBinderClassName(binderName);
            string sheetClassName = string.Empty;
            // An empty sheet name stays empty instead of being resolved, so the binder opens with
            // no selected sheet.
            if (StringEval.HasValue(sheetName))
            {
                sheetClassName = BindersAssemblyManager.GetSheetClassName(sheetName);
            }

            LinkSheetInternal(binderClassName, sheetClassName, printOption, contextDS, useModalWindow);
        }

        public override void LinkSheet(SheetNavigation sheetNavigation)
        {
            DataSetCV contextDS = null;
            // A null or empty navigation value stops the call entirely. Table and field names are
            // needed only to build the context; binder and sheet names are needed to navigate. For
            // example, value 42 with table and field set moves the record position, and the
            // returned DataSet makes the open use OpenBinderWithContext.
            string theValue = sheetNavigation.Value != null ? sheetNavigation.Value.ToString() : string.Empty;
            if (!string.IsNullOrEmpty(theValue))
            {
                if (!string.IsNullOrEmpty(sheetNavigation.TableName) &&
                    !string.IsNullOrEmpty(sheetNavigation.FieldName))
                {
                    contextDS = CVEngine.Instance.ContextEngine.UpdateRecordPosition(sheetNavigation.TableName, sheetNavigation.FieldName, theValue, true, true);
                }
                if (!string.IsNullOrEmpty(sheetNavigation.BinderName) &&
                    !string.IsNullOrEmpty(sheetNavigation.SheetName))
                {
                    this.LinkSheet(sheetNavigation.BinderName, sheetNavigation.SheetName, GoToSheetEventArgs.PrintOption.DoNotPrint, contextDS, null, false);
                }
            }
        }

        public override bool UnloadCurrentBinder()
        {
            // The parameterless unload always saves settings.
            return UnloadCurrentBinder(true);
        }

        public bool UnloadCurrentBinder(bool saveSettings)
        {
            IsClosing = true;
            bool ret;
            using (new WinFormCore.WaitCursorCV())
            {
                // For the snapshot binder only snapshotList is cleared; BinderList is not touched
                // and the unload counts as successful.
                if (CurrentBinder.RecordId == SnapshotBinderId)
                {
                    snapshotList.Clear();
                    ret = true;
                }
                else
                {
                    ret = this.BinderList.UnloadBinder(CurrentBinder.RecordId);
                }
                if (this.ApplicationItemStatusEvent != null)
                {
                    // A failed unload raises nothing. A successful one uses the NoSave status when
                    // saveSettings is false, which lets the UI skip saving the binder's settings.
                    if (ret)
                    {
                        BinderManagementStatus status = BinderManagementStatus.CloseSelectedBinder;
                        if (!saveSettings)
                        {
                            status = BinderManagementStatus.CloseSelectedBinderNoSave;
                        }
                        this.ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(status, this.CurrentBinder));
                    }
                }
            }
            IsClosing = false;

            return ret;
        }

        public void UnloadBinder(PrivaLia.AppUICommon.Application.Binders.CVBinder cvBinder)
        {
            UnloadBinder(cvBinder, true);
        }

        public void UnloadBinder(PrivaLia.AppUICommon.Application.Binders.CVBinder cvBinder, bool saveSettings)
        {
            // Nothing is raised when the binder was not unloaded.
            if (this.BinderList.UnloadBinder(cvBinder.RecordId))
            {
                if (this.ApplicationItemStatusEvent != null)
                {
                    BinderManagementStatus status = BinderManagementStatus.CloseSelectedBinder;
                    if (!saveSettings)
                    {
                        status = BinderManagementStatus.CloseSelectedBinderNoSave;
                    }
                    // The handlers are invoked one at a time instead of raising the event as a
                    // whole, so that some of them can be skipped.
                    Delegate[] delegates = ApplicationItemStatusEvent.GetInvocationList();
                    if (delegates != null)
                    {
                        foreach (Delegate del in delegates)
                        {
                            // Only handlers whose target type is exactly BinderWindowManager are
                            // skipped; a subclass would still be called.
                            if (del.Target.GetType() != typeof(BinderWindowManager))
                            {
                                ((ApplicationItemStatusEventHandler)del).Invoke(this, new ApplicationItemStatusEventArgs(status, cvBinder));
                            }
                        }
                    }
                }
            }
        }

        public override bool CloseAllBinders()
        {
            return CloseAllBinders(true);
        }

        public override bool CloseAllButCurrentBinder()
        {
            return CloseAllBinders(false);
        }

        public override void HideCurrentBinder()
        {
            // The binder is hidden but stays loaded in BinderList, so IsBinderLoaded remains true.
            if (this.CurrentBinder != null)
            {
                this.BinderList.HideBinder(this.CurrentBinder.RecordId);
                if (this.ApplicationItemStatusEvent != null)
                {
                    this.ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.HideBinder, this.CurrentBinder));
                }
            }
            else
            {
                AppClientInstrumentor.AppClientMessages.Error("No binder was identified to be hidden.");
            }
        }

        public override void ShowCurrentBinder()
        {
            if (this.CurrentBinder != null)
            {
                using (new WinFormCore.WaitCursorCV())
                {
                    if (this.ApplicationItemStatusEvent != null)
                    {
                        // Showing loads nothing. It only asks the UI to bring the current binder
                        // forward.
                        this.ApplicationItemStatusEvent(this, new ApplicationItemStatusEventArgs(BinderManagementStatus.ShowBinder, this.CurrentBinder));
                    }
                }                
            }
            else
            {
                AppClientInstrumentor.AppClientMessages.Error("No binder was identified to be shown.");
            }
        }

        public override bool HasLoadedBinders()
        {
            return this.BinderList.Count > 0;
        }

        public override bool HasDisplayedBinders()
        {
            // Loaded snapshots count as displayed even though they are not in BinderList.
            return this.BinderList.HasDisplayedBinders() || snapshotList.Count > 0;
        }

        public override bool IsActiveSheetInBinder(object sheet)
        {
            // The sheet is passed on with an as cast, so an object that is not a SheetBase arrives
            // as null.
            return PrivaLiaAppClient.IsActiveSheetInBinder(sheet as SheetBase);
        }

        public override bool CurrentSheetIsReport()
        {
            SheetBase sheet = PrivaLiaAppClient.GetActiveSheet();
            return sheet != null && sheet is ReportSheet;
        }

        public override bool CurrentSheetIsMap()
        {
            SheetBase sheet = PrivaLiaAppClient.GetActiveSheet();
            return sheet != null && sheet is MapSheet;
        }

        public override bool IsCurrentBinderLoaded()
        {
            // The snapshot binder counts as loaded without a BinderList entry; any other binder
            // must be in BinderList.
            return this.CurrentBinder != null && (this.BinderList.Contains(this.CurrentBinder.RecordId) || this.CurrentBinder.RecordId == SnapshotBinderId);
        }

        public override bool IsCurrentSnapshotLoaded()
        {
            // Loaded means the current snapshot's name is a key in snapshotList.
            return this.CurrentSnapshot != null && snapshotList.Contains(CurrentSnapshot.Name);
        }

        public override bool IsDisplayedInView()
        {
            // False when there is no current binder or it is not loaded; otherwise it reports the
            // binder's own DisplayedInView flag.
            if (this.CurrentBinder != null)
            {
                Binder binder = GetBinder(CurrentBinder.RecordId);
                if (binder != null)
                {
                    return binder.DisplayedInView;
                }
            }
            return false;
        }

        public override void InitUpdateHelpEventHandlers(UpdateHelpEventHandler updateHelpEventHandler)
        {
            // The handler goes to the base class and to the local UpdateHelpEvent, so it receives
            // help notices from both.
            base.InitUpdateHelpEventHandlers(updateHelpEventHandler);
            UpdateHelpEvent += updateHelpEventHandler;
        }

        public override CVReport ReloadReport(string reportClassName)
        {
            // Looks up the report by class name on every call instead of reusing one kept here.
            return BindersAssemblyManager.GetReport(reportClassName);
        }

        public override void InitApplicationItemList()
        {
            // Rebuilds the item tree from scratch. In show-all mode every catalog group is used,
            // and a readable group named Configuration also gets the user administration and rules
            // binders. Otherwise only the groups in the user's catalog settings are used, each
            // initialized from its setting. Either way, groups the user cannot read are left out
            // together with their binders.
            ApplicationItems.Clear();
            if (PrivaLiaAppClient.UISettings.ShowAllApplicationItems)
            {
                CVCatalogGroup[] allGroups = BindersAssemblyManager.GetAllAppCatalogGroups();
                if (allGroups != null)
                {
                    foreach (CVCatalogGroup g in allGroups)
                    {
                        g.CatalogGroupType = CatalogGroupType.Global;
                        AccessRights rights = CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(g.RecordId);
                        if (rights.CanRead)
                        {
                            ApplicationItems.AddCatalog(g);
                            // ObjectName is compared exactly, so a differently cased name does not
                            // get the system binders.
                            if (g.ObjectName == "Configuration")
                            {
                                AddSystemConfigBinder(g);
                                AddRulesBinder(g);

                            }
                            AddBinders(g);
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, CatalogGroupSetting> entry in PrivaLiaAppClient.UISettings.CatalogGroupSettingHashtable)
                {
                    // Null setting entries are skipped, and so are setting class names that no
                    // longer resolve to a catalog group.
                    if (entry.Value != null)
                    {
                        CatalogGroupSetting setting = entry.Value;
                        CVCatalogGroup catGroup = BindersAssemblyManager.GetCatalogGroup(setting.ClassName);
                        if (catGroup != null)
                        {
                            catGroup.InitailizeFromSetting(setting);
                            catGroup.CatalogGroupType = CatalogGroupType.Global;
                            AccessRights rights = CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(catGroup.RecordId);
                            if (rights.CanRead)
                            {
                                ApplicationItems.AddCatalog(catGroup);
                                AddBinders(catGroup);
                            }
                        }
                    }
                }
            }

            // ReportsCatalogExists checks the assembly's catalog groups, not ApplicationItems. The
            // folder added here is not subject to a rights check.
            if (!ReportsCatalogExists())
            {
                var catGroup = new CVCatalogGroup() { Name = ReportsCatalogName, ClassName = ReportsCatalogName, CatalogGroupType = CatalogGroupType.Folder};                
                this.ApplicationItems.AddCatalog(catGroup);
            }
        }

        public override void DeleteCurrentDesktopReport()
        {
            // Acts only when the current binder is a desktop report binder, and only after the
            // user answers Yes. The report is deleted from the repository by category and object
            // name, with the current user's name recorded in the change info. Repository errors
            // are logged and not rethrown.
            DesktopReportBinder currentDesktopReportBinder = this.CurrentBinder as DesktopReportBinder;

            if (currentDesktopReportBinder != null)
            {
                PrivaLia.AppSpec.AppSpecification appSpec = currentDesktopReportBinder.ReportSpec.AppSpecification;

                DialogResult result = PrivaLia.WinFormCore.MessageBoxCV.Show(Resource.String("DeleteReport.Text", currentDesktopReportBinder.Name), MessageBoxIcon.Question, MessageBoxButtons.YesNo);

                if (result == DialogResult.Yes)
                {
                    AppObjectRepository repository = CVEngine.Instance.GetAppObjectProvider();

                    try
                    {
                        repository.Delete(appSpec.Category, appSpec.ObjectName, new AppSpecChangeInfo(CVEngine.Instance.CurrentUser.Name, "Deleting from Desktop"));
                    }
                    catch (Exception ex)
                    {
                        AppClientInstrumentor.AppClientMessages.Error(ex);
                    }
                }
            }
        }

        public void OnSelectBinderForm(object sender, EventArgs e)
        {
            // Runs only for a ListBox sender whose selected item is an AppCatalogBinderItem. That
            // item becomes the current binder and ShowBinderAction is invoked.
            if (sender is System.Windows.Forms.ListBox)
            {
                System.Windows.Forms.ListBox LBox = sender as System.Windows.Forms.ListBox;
                if (LBox.SelectedItem != null && LBox.SelectedItem is AppCatalogBinderItem)
                {
                    CVBinder item = LBox.SelectedItem as CVBinder;
                    SetCurrentBinder(item);
                    this.ShowBinderAction.Invoke();
                }
            }
        }

        #region Internal Methods
        private bool ReportsCatalogExists()
        {
            // A Reports catalog counts only if its name matches, ignoring case, and no other group
            // lists it as a child.
            CVCatalogGroup[] allGroups = BindersAssemblyManager.GetAllAppCatalogGroups();
            if (allGroups != null)
            {
                foreach (CVCatalogGroup catalogGroup in allGroups)
                {
                    if (catalogGroup.Name.Equals(ReportsCatalogName, StringComparison.OrdinalIgnoreCase)
                            && IsCatalogTopLevel(catalogGroup, allGroups))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsCatalogTopLevel(CVCatalogGroup group, CVCatalogGroup[] catalogGroups)
        {
            // Top level means that no group's CatalogList holds this group's class name. For
            // example, if group A lists "Reports", the Reports group is not top level. Each check
            // scans every group, so ReportsCatalogExists does work quadratic in the number of
            // groups.
            foreach (CVCatalogGroup containerGroup in catalogGroups)
            {
                if (containerGroup.CatalogList.Contains(group.ClassName))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

    }
    #endregion
}

/*
 * Builds and drives the docked application catalog, a tree whose top-level groups are Favorites,
 * Dashboard, All Navigation (related items, searches and bookmarks), maps and the application
 * catalogs with their reports, binders and sheets. The constructor wires the mapping listener,
 * builds every group through InitializeCatalogGroups, and subscribes to settings events. From then
 * on, most handlers patch single group nodes held in fields; a catalog reset rebuilds the whole
 * tree, while a navigation refresh or a map list change reloads only its own groups. Favorites
 * holds separate node copies of items that also sit elsewhere, so every loader may add to
 * favoritesCatalogNode, and that node must be created first. Selection is pushed to the
 * user-prefs, binder, data and mapping controllers by SetCurrentApplicationItem before menus or
 * item actions run, and drag and drop reorders application groups or copies items into Favorites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.AppUICommon.Mapping.PlatformBase;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.NavigationActions;
using PrivaLia.AppUICommon.Actions.ReportActions;
using PrivaLia.AppUICommon.Application;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.Utility;
using PrivaLia.Application;
using PrivaLia.Application.Binders;
using PrivaLia.Application.Catalogs;
using PrivaLia.Application.Navigation;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUIWinForm.TreeView;
using PrivaLia.DB.Core;
using PrivaLia.Security;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.Utility.EventArgs;
using UISettings = PrivaLia.AppEngine.Accounts.UISettings;
using static PrivaLia.AppClient.Instrumentation.AppClientInstrumentor;
namespace PrivaLia.AppClient.UI.AppClientCatalogUI {
    /// <summary>
    /// Item nodes run their own IActionable action when clicked, double-clicked or confirmed with
    /// Return. This class only decides which node is current and when that action is invoked.
    /// </summary>
    public class AppClientTreeView : ApplicationTreeView, IUITestable {
        #region GLOBAL INSTANCE FIELDS
        /// <summary>
        /// Fixed id given to the document search entry so that the same value can be looked up in
        /// the favorites settings. Keep it in step wherever DocumentSearchID is compared.
        /// </summary>
        private const int DocumentSearchID = -100;

        private System.ComponentModel.Container components;

        // set
        private readonly MainForm mainForm;
        /// <summary>
        /// Stays null when the mapping session reports no mapping available, so every use below
        /// checks for null first.
        /// </summary>
        private readonly MappingController mappingController;

        // reference
        private AppCatalogGroupNode favoritesCatalogNode;
        /// <summary>
        /// These group nodes live for the life of the control, even while detached. All Navigation
        /// joins the top level only once it has children, and the searches, bookmarks and related
        /// subgroups join it only when they have content.
        /// </summary>
        private AppCatalogGroupNode allNavigationNode;
        private AppCatalogGroupNode relatedNavigationNode;
        private AppCatalogGroupNode allSearchesNode;
        private AppCatalogGroupNode allBookmarksNode;
        private AppCatalogGroupNode myReportsNode;
        private AppCatalogGroupNode sharedReportsNode;
        /// <summary>
        /// The two new-report nodes are created only when the matching NewReportAction has
        /// permission, so they may stay null.
        /// </summary>
        private AppNewReportNode newChartReportNode;
        private AppNewReportNode newPivotReportNode;
        private AppCatalogGroupNode allMapsNode;
        /// <summary>
        /// One menu instance serves every right-click. ShowMenu reconfigures it for the selected
        /// group each time before it is shown.
        /// </summary>
        private ApplicationCatalogMenu appCatalogMenu;

        /// <summary>
        /// Draws the drop highlight and reports the drop position (above, below or on a node) that
        /// OnDragDrop reads back.
        /// </summary>
        private TreeViewAdvDragHighlightTracker treeViewDragHighlightTracker;
        #endregion

        /// <summary>
        /// Raised only after an item's action ran from a click or double-click, not when a group is
        /// merely toggled.
        /// </summary>
        public event UIActivityCompletedHandler UIActivityCompletedEvent;
        /// <summary>
        /// Node being dragged, recorded by OnDragOver so that OnQueryAllowedPositionsForNode
        /// refuses to offer positions around the dragged group itself. Reset on every drag-over and
        /// on drop.
        /// </summary>
        private TreeNodeAdv currentSourceNode;
        /// <summary>
        /// Kept so that Dispose removes the exact delegate it added. It stays null when mapping was
        /// unavailable, and Dispose uses that to skip the unsubscribe.
        /// </summary>
        private readonly EventHandler mapReferencesListChangedCallback;

        /// <summary>
        /// Reads the shared client UI settings on every access, so it always reflects the current
        /// settings object.
        /// </summary>
        public UISettings UISettings { get { return PrivaLiaAppClient.UISettings; } }
        /// <summary>
        /// When true, expanding a group collapses other expanded groups (see OnBeforeExpand). The
        /// initial value is overwritten from settings in InitializeCatalog.
        /// </summary>
        private bool singleCatalogGroupOpen = true;

        #region CONSTRUCTION
        /// <summary>
        /// Order matters here: mappingController must be set before InitializeCatalog, because
        /// InitializeMapCatalogGroups builds the maps group only when the controller is non-null.
        /// The drag tracker is created last, after the nodes exist.
        /// </summary>
        public AppClientTreeView(MainForm mainForm) : base() {
            this.mainForm = mainForm;
            InitializeComponent();

            // Without mapping, no map group is built, and no map listener is attached or later
            // removed.
            if(MappingSession.Instance.IsMappingAvailable()) {
                mappingController = MappingSession.Instance.GetMapController();
                this.mapReferencesListChangedCallback = new EventHandler(this.mapController_MapReferencesListChanged);
                this.mappingController.OnMapReferencesListChanged += this.mapReferencesListChangedCallback;
            }
            InitializeCatalog();
            AssignEventListeners();

            treeViewDragHighlightTracker = new TreeViewAdvDragHighlightTracker(this);
            treeViewDragHighlightTracker.QueryAllowedPositionsForNode += new QueryAllowedPositionsEventHandler(this.OnQueryAllowedPositionsForNode);
            // The context-menu event routes through ShowMenu, which first makes the selected node
            // current so that menu commands act on it.
            ShowContextMenu += OnAppClientTreeViewShowContextMenu;
        }

        private void InitializeCatalog() {
            // Falls back to the resource text when no catalog name is configured.
            this.Text = StringEval.HasValue(UISettings.CatalogName) ? UISettings.CatalogName : Resource.String("ApplicationCatalog.SelfText");
            singleCatalogGroupOpen = UISettings.SingleCatalogGroupOpen;
            ShowPlusMinus = false;
            // The width is restored from settings (OnResize writes it back); the height is a fixed
            // starting value.
            Size = new Size(PrivaLiaAppClient.UISettings.AppCatalogWidth, 800);
            appCatalogMenu = new ApplicationCatalogMenu(mainForm);
            LeftImageList = AppUICommonUtil.GetSmallBinderItemImageList();

            // Handlers are attached before the groups are built, so node events raised while
            // building already reach them.
            this.BeforeExpand += OnBeforeExpand;
            this.MouseHover += OnMouseHover;
            this.DoubleClick += OnDoubleClick;
            this.MouseDown += OnMouseDown;
            this.Click += OnClick;
            this.KeyDown += OnKeyDown;
            this.DragOver += OnDragOver;
            this.QueryContinueDrag +=OnQueryContinueDrag;
            this.DragLeave +=OnDragLeave;
            this.DragDrop += OnDragDrop;
            this.ItemDrag += OnItemDrag;
            this.BeforeEdit += OnBeforeEdit;
            this.NodeEditorValidating += OnNodeEditorValidating;
            this.NodeEditorValidated +=OnNodeEditorValidated;
            InitializeCatalogGroups();
        }

        /// <summary>
        /// Also called again on a catalog reset. It clears the top level and rebuilds every group
        /// from the binder controller's freshly loaded item list.
        /// </summary>
        public void InitializeCatalogGroups() {
            PrivaLiaAppClient.AppClientBinderController.InitApplicationItemList();
            Nodes.Clear();
            // Favorites must come first: the navigation, map and application loaders add favorite
            // copies into favoritesCatalogNode while they run.
            InitializeFavoritesCatalogGroup();
            InitializeDashboardCatalogGroup();
            InitializeNavCatalogGroups();
            InitializeMapCatalogGroups();
            InitializeApplicationCatalogGroups();

            // Favorites is sorted only after every loader has added its copies. The top level is
            // then ordered by CatalogGroupNodeComparer, which also places All Navigation if it was
            // attached earlier.
            favoritesCatalogNode.SortChildren(UISettings.FavoritesCatalogGroupSetting.SortStyle);
            Nodes.Sort(new CatalogGroupNodeComparer());
            // Icon size is applied last, so that it reaches every node created above.
            SetTreeViewLook();
        }

        /// <summary>
        /// The Dashboard group is a bare group node with no children. OnClick opens the dashboard
        /// binder when it is clicked instead of expanding it.
        /// </summary>
        private void InitializeDashboardCatalogGroup() {
            if(CVEngine.Instance.LicenseManager.IsLicensed(PrivaLiaComponent.Dashboard)) {
                CVCatalogGroup dashboardGroup = new CVCatalogGroup();
                dashboardGroup.Name = "Dashboard";
                dashboardGroup.CatalogGroupType = CatalogGroupType.Dashboard;
                AppCatalogGroupNode dashboardNode = new AppCatalogGroupNode(dashboardGroup);
                Nodes.Add(dashboardNode);
            }
        }
        private void InitializeFavoritesCatalogGroup() {
            favoritesCatalogNode = new AppCatalogGroupNode(
                Resource.String("ShortcutsCatalogGroup.Text"),
                new CVCatalogGroup(UISettings.FavoritesCatalogGroupSetting, CatalogGroupType.Favorites) 
                );
            Nodes.Add(favoritesCatalogNode);
        }
        /// <summary>
        /// Only the four navigation nodes are created here. LoadNavCatalogGroups fills them and
        /// decides whether All Navigation and its subgroups are attached. The Related group stays
        /// empty until LoadRelatedNavigation runs for a sheet.
        /// </summary>
        private void InitializeNavCatalogGroups() {
            relatedNavigationNode = new AppCatalogGroupNode(Resource.String("NavRelatedSearches.Text"),
                                                                 new CVCatalogGroup(UISettings.NavCatalogGroupSetting, CatalogGroupType.Related));
            allNavigationNode = new AppCatalogGroupNode(Resource.String("NavAllNavigation.Text"),
                                                                 new CVCatalogGroup(UISettings.NavCatalogGroupSetting, CatalogGroupType.AllNavigation));
            allSearchesNode = new AppCatalogGroupNode(Resource.String("NavAllSearches.Text"),
                                                                    new CVCatalogGroup(UISettings.NavCatalogGroupSetting, CatalogGroupType.AllSearches));
            allBookmarksNode = new AppCatalogGroupNode(Resource.String("NavAllBookmarks.Text"),
                                                                    new CVCatalogGroup(UISettings.NavCatalogGroupSetting, CatalogGroupType.AllBookmarks));
            LoadNavCatalogGroups(false);
        }
        /// <summary>
        /// Adds the report entries to the top-level Reports catalog: the allowed new-chart and
        /// new-pivot nodes, then My Reports and Shared Reports. It also subscribes to repository
        /// creates and deletes so that those two groups stay current.
        /// </summary>
        private void InitializeReportCatalogGroup(AppCatalogGroupNode allReportsNode) {
            CVCatalogGroup myReports = new CVCatalogGroup();
            myReports.Name = Resource.String("MyReportGroup.Text");
            myReports.CatalogGroupType = CatalogGroupType.MyReports;
            myReportsNode = new AppCatalogGroupNode(Resource.String("MyReportGroup.Text"),myReports );
            NewReportAction newChartReportAction = new NewReportAction(PrivaLiaAppClient.AppClientBinderController, ReportType.Chart);
            // Each new-report entry appears only if its action reports permission for the current
            // user.
            if(newChartReportAction.HasPermission) {
                newChartReportNode = new AppNewReportNode(ReportType.Chart, newChartReportAction);
                allReportsNode.Nodes.Add(newChartReportNode);
            }
            NewReportAction newPivotReportAction= new NewReportAction(PrivaLiaAppClient.AppClientBinderController, ReportType.Pivot);
            if(newPivotReportAction.HasPermission) {
                newPivotReportNode = new AppNewReportNode(ReportType.Pivot, newPivotReportAction);
                allReportsNode.Nodes.Add(newPivotReportNode);
            }

            CVCatalogGroup sharedReports = new CVCatalogGroup();
            sharedReports.Name = Resource.String("SharedReportGroup.Text");
            sharedReports.CatalogGroupType = CatalogGroupType.MyReports;
            sharedReportsNode = new AppCatalogGroupNode(Resource.String("SharedReportGroup.Text"), sharedReports);
            // The new-report nodes are added before the two report groups, and
            // InitializeCatalogGroup later sorts all of the Reports children together with its
            // binders.
            allReportsNode.Nodes.Add(myReportsNode);
            allReportsNode.Nodes.Add(sharedReportsNode);

            AppObjectRepository appObjectRepository = CVEngine.Instance.GetAppObjectProvider();
            // Removing the handlers before adding them keeps one subscription each when a catalog
            // reset runs this method again; removing a handler that was never added does nothing.
            appObjectRepository.AppObjectCreatedEvent -= OnAppObjectCreated;
            appObjectRepository.AppObjectDeletedEvent -= OnAppObjectDeleted;
            appObjectRepository.AppObjectCreatedEvent += OnAppObjectCreated;
            appObjectRepository.AppObjectDeletedEvent += OnAppObjectDeleted;

            // Every stored report is loaded once at build time; later changes arrive through
            // OnAppObjectCreated and OnAppObjectDeleted.
            AppObjectCollection<ReportSpec> reports =  appObjectRepository.FindAll<ReportSpec>();
            LoadReports(reports);
        }
        /// <summary>
        /// Only report deletions matter here. The node is matched by name, and only inside My
        /// Reports, through FindReportNode.
        /// </summary>
        private void OnAppObjectDeleted(object sender, AppObjectEventArgs e) {
            if(e.Category== AppSpecificationCategory.ReportSpec_ID) {
                AppReportNode reportNode = FindReportNode(e.ObjectName);
                if(reportNode != null) {
                    reportNode.Remove();
                }
            }
        }
        /// <summary>
        /// Case-insensitive match of the node text against the name, searching only My Reports; a
        /// report filed under Shared Reports returns null. The first match wins.
        /// </summary>
        private AppReportNode FindReportNode(string name) {
            foreach(AppReportNode node in myReportsNode.Nodes) {
                if(name.Equals(node.Text, StringComparison.OrdinalIgnoreCase)) {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// A newly created report goes straight into My Reports, becomes selected, and opens in the
        /// label editor. The name the user types is then checked by OnNodeEditorValidating and
        /// applied by OnNodeEditorValidated.
        /// </summary>
        private void OnAppObjectCreated(object sender, AppObjectCreatedEventArgs e) {
            if(e.AffectedObject.AppSpecification.Category == AppSpecificationCategory.ReportSpec_ID) {
                AppReportNode reportNode = new AppReportNode((ReportSpec) e.AffectedObject, 
                    PrivaLiaAppClient.AppClientBinderController.OpenBinderAction, true);
                myReportsNode.Nodes.Add(reportNode);
                SelectedNode = reportNode;
                BeginEdit(reportNode);
            }
        }
        /// <summary>
        /// A null collection loads nothing. Each report the user can read becomes a node:
        /// modifiable ones go into My Reports, read-only ones into Shared Reports, and unreadable
        /// ones are skipped.
        /// </summary>
        private void LoadReports(IAppObjectCollection reports) {
            if(reports != null) {
                EffectiveUser currentUser = CVEngine.Instance.CurrentUser;
                foreach(ReportSpec reportSpec in reports) {
                    AccessRights accessRights = currentUser.EffectiveObjectRights.GetRights(reportSpec.AppSpecification.RecordId);
                    if(accessRights.CanRead) {
                        AppReportNode reportNode = new AppReportNode(reportSpec, 
                                                                     PrivaLiaAppClient.AppClientBinderController.OpenBinderAction, false);
                        if(currentUser.EffectiveObjectRights.GetRights(reportSpec.AppSpecification.RecordId).CanModify) {
                            myReportsNode.Nodes.Add(reportNode);
                        } else {
                            sharedReportsNode.Nodes.Add(reportNode);
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// The clear flag means a refresh. Existing children are dropped and reloaded.
        /// allNavigationNode is added to the top level once searches or bookmarks give it children.
        /// allNavigationNode itself is not cleared, so its subgroups stay attached.
        /// </summary>
        private void LoadNavCatalogGroups(bool clear) {
            if(clear) {
                relatedNavigationNode.Nodes.Clear();
                allSearchesNode.Nodes.Clear();
                allBookmarksNode.Nodes.Clear();
                // The favourite searches and bookmarks are added again below.
                foreach(TreeNodeAdv node in favoritesCatalogNode.Nodes) {
                    if(node is AppSearchNode || node is AppSnapshotNode) {
                        node.Remove();
                    }
                }
                // A recommended search atop All Navigation goes once it is deleted.
                foreach(TreeNodeAdv node in allNavigationNode.Nodes) {
                    if(node is AppSearchNode && PrivaLiaAppClient.AppClientDataController.DBNavItemCollection[node.Text] == null) {
                        node.Remove();
                    }
                }
            }
            // Searches and bookmarks load first so that AttachAllNavigation can see whether All
            // Navigation now has children; the sorts follow so that newly added nodes are ordered
            // too.
            LoadSearchItems();
            LoadSnapshotItems();
            AttachAllNavigation();
            allNavigationNode.SortChildren(UISettings.NavCatalogGroupSetting.SortStyle);
            favoritesCatalogNode.SortChildren(UISettings.FavoritesCatalogGroupSetting.SortStyle);
            allSearchesNode.SortChildren(UISettings.NavCatalogGroupSetting.SortStyle);
            allBookmarksNode.SortChildren(UISettings.NavCatalogGroupSetting.SortStyle);
            relatedNavigationNode.SortChildren(UISettings.RelatedNavCatalogGroupSetting.SortStyle);
        }
        /// <summary>
        /// Adds All Navigation to the top level only when it has children and is not yet in a tree.
        /// It is inserted after every top node that the comparer ranks equal or lower; for example,
        /// with ranks [1, 2, 4] and All Navigation ranked 2, the loop stops at index 2, between the
        /// 2 and the 4.
        /// </summary>
        private void AttachAllNavigation() {
            if(allNavigationNode.HasChildren && allNavigationNode.TreeView == null) {
                int index = 0;
                while(index < Nodes.Count && new CatalogGroupNodeComparer().Compare(Nodes[index], allNavigationNode) <= 0) {
                    index++;
                }
                Nodes.Insert(index, allNavigationNode);
            }
        }
        /// <summary>
        /// Every readable search gets a node in All Searches. A favorite search also gets a second,
        /// separate node in Favorites, since one tree node can have only one parent.
        /// </summary>
        private void LoadSearchItems() {
            foreach(DBNavItem navItem in PrivaLiaAppClient.AppClientDataController.DBNavItemCollection) {
                if(navItem is DBSearch) {
                    if(CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(navItem.AppSpecId).CanRead) {
                        var dbSearch = navItem as DBSearch;
                        allSearchesNode.Nodes.Add(new AppSearchNode(dbSearch,
                                                                PrivaLiaAppClient.AppClientDataController.OpenSearchAction));
                        if(PrivaLiaAppClient.UISettings.IsAppItemFavorite(navItem.AppSpecId)) {
                            favoritesCatalogNode.Nodes.Add(new AppSearchNode(dbSearch,
                                                                                             PrivaLiaAppClient.AppClientDataController.OpenSearchAction));
                        }
                    }
                }
            }

            // For the document management type tested here, a synthetic document search is placed
            // first in All Searches under the fixed DocumentSearchID. It is added to Favorites
            // when that id is marked favorite.
            if(PrivaLiaAppClient.AppClientDocumentManagementController.DocumentManagementType == DocumentManagementType.Docushare) {
                    var documentSearch = new DBDocSearch("_Search Documents");
                    documentSearch.AppSpecId = DocumentSearchID;
                    allSearchesNode.Nodes.Insert(0,new AppSearchNode(new CVDocSearch(documentSearch),
                                                                                     new OpenDocumentSearchAction(PrivaLiaAppClient.AppClientDocumentManagementController, documentSearch)));
                    if (PrivaLiaAppClient.UISettings.IsAppItemFavorite(DocumentSearchID)) {
                        favoritesCatalogNode.Nodes.Add(new AppSearchNode(new CVDocSearch(documentSearch), 
                                                                                      new OpenDocumentSearchAction(PrivaLiaAppClient.AppClientDocumentManagementController, documentSearch)));
                    }
            }
            // The Parent check stops All Searches from being added to All Navigation a second time
            // on a refresh, because LoadNavCatalogGroups(true) empties the group but leaves it
            // attached.
            if(allSearchesNode.HasChildren && allSearchesNode.Parent == null) {
                allNavigationNode.Nodes.Add(allSearchesNode);
            }
        }
        /// <summary>
        /// Walks the user's bookmark dictionary and skips null entries and values that are not
        /// SnapshotSetting. Each bookmark gets a node in All Bookmarks, plus a separate copy in
        /// Favorites when its own IsFavorite flag is set.
        /// </summary>
        private void LoadSnapshotItems() {
            IDictionaryEnumerator myEnumerator = PrivaLiaAppClient.UserBookmarks.Bookmarks.GetEnumerator();

            while(myEnumerator.MoveNext()) {
                if(myEnumerator.Value != null) {
                    SnapshotSetting snapshotSetting = myEnumerator.Value as SnapshotSetting;
                    if(snapshotSetting != null) {
                        // A bookmark saved without a name takes its dictionary key as its name.
                        // The setting object itself is changed, not just the node text.
                        if(String.IsNullOrEmpty(snapshotSetting.Name)) {
                            snapshotSetting.Name = myEnumerator.Key.ToString();
                        }
                        allBookmarksNode.Nodes.Add(new AppSnapshotNode(snapshotSetting,
                                                                    PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction));
                        if(snapshotSetting.IsFavorite) {
                            favoritesCatalogNode.Nodes.Add(new AppSnapshotNode(snapshotSetting,
                                                                        PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction));
                        }
                    }
                }
            }
            if(allBookmarksNode.HasChildren && allBookmarksNode.Parent == null) {
                allNavigationNode.Nodes.Add(allBookmarksNode);
            }
        }
        /// <summary>
        /// Fills one catalog group recursively from its binder list and, outside simplified mode,
        /// its sub-catalog list, then sorts it with that group's saved sort style. Names that
        /// resolve to no binder or catalog are skipped.
        /// </summary>
        private void InitializeCatalogGroup(AppCatalogGroupNode parentNode) {
            CVCatalogGroup parentCatalogGroup = parentNode.CVCatalogGroup;
            foreach(string binderName in parentCatalogGroup.BinderList) {
                CVBinder cvBinder = PrivaLiaAppClient.AppClientBinderController.ApplicationItems.GetBinder(binderName);
                if(cvBinder != null) {
                    var binderNode = new AppBinderNode(cvBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction);
                    AppTreeNode binderParentNode=null;
                    // When binder names are shown, sheets hang under a binder node that is added
                    // to the group. Otherwise the sheets go straight into the group, and the
                    // binder node built above is never added.
                    if(PrivaLiaAppClient.UISettings.ShowBinderNamesInCatalog) {
                        binderParentNode = binderNode;
                    } else {
                        binderParentNode = parentNode;
                    }
                    foreach(CVSheet sheet in cvBinder.SheetList) {
                        var sheetNode = new AppSheetNode(sheet, cvBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction);
                        // Only sheets the current user can read get added; a binder whose sheets
                        // are all unreadable still appears (when binder names are shown) but
                        // empty.
                        if(CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(sheet.RecordId).CanRead) {
                            binderParentNode.Nodes.Add(sheetNode);
                        }
                    }
                    if(PrivaLiaAppClient.UISettings.ShowBinderNamesInCatalog) {
                        parentNode.Nodes.Add(binderNode);
                    }
                    // A favorite binder gets its own copy in Favorites, whichever layout was
                    // chosen above.
                    if(PrivaLiaAppClient.UISettings.IsAppItemFavorite(cvBinder.RecordId)) {
                        favoritesCatalogNode.Nodes.Add(new AppBinderNode(cvBinder, 
                            PrivaLiaAppClient.AppClientBinderController.OpenBinderAction));
                    }
                }
            }
            // In simplified mode, nested catalogs are not built here at all.
            // InitializeApplicationCatalogGroups then adds every catalog with children at the top
            // level instead.
            if(!PrivaLiaAppClient.UISettings.SimplifiedCatalogMode) {
                foreach(string catalogName in parentCatalogGroup.CatalogList) {
                    CVCatalogGroup cvCatalogGroup = PrivaLiaAppClient.AppClientBinderController.ApplicationItems.GetCatalog(catalogName);
                    if(cvCatalogGroup != null) {
                        // The child's type is set before it is built and added, so its own
                        // sort-style lookup in the recursive call uses ApplicationSubGroup.
                        cvCatalogGroup.CatalogGroupType = CatalogGroupType.ApplicationSubGroup;
                        var childCatalogGroupNode = new AppCatalogGroupNode(cvCatalogGroup);
                        InitializeCatalogGroup(childCatalogGroupNode);
                        parentNode.Nodes.Add(childCatalogGroupNode);
                    }
                }
            }
            parentNode.SortChildren(PrivaLiaAppClient.UISettings.GetCatalogGroupSettingSortStyle(parentCatalogGroup.RecordId, parentCatalogGroup.CatalogGroupType));
        }
        /// <summary>
        /// Builds the maps group on first call and only empties it on later calls, so the same node
        /// survives map list changes. It is added to the top level only if it is not there yet,
        /// then refilled with a binder node for each map reference the controller allows.
        /// </summary>
        private void InitializeMapCatalogGroups() {
            if(mappingController != null) {
                // An absent map group setting is created and stored in UISettings, so it persists
                // from then on.
                if(allMapsNode == null) {
                    if(UISettings.MapCatalogGroupSetting == null) {
                        UISettings.MapCatalogGroupSetting = new CatalogGroupSetting();
                    }
                    var mapCatalogGroup = new MapCatalogGroup(UISettings.MapCatalogGroupSetting);
                    allMapsNode = new AppCatalogGroupNode(Resource.String("MapAllMaps.Text"), mapCatalogGroup);
                } else {
                    allMapsNode.Nodes.Clear();
                }
                if(!Nodes.Contains(allMapsNode)) {
                    Nodes.Add(allMapsNode);
                }
                AppObjectCollection<MapReferenceSpec> mapReferences = mappingController.GetAllMapReferences();
                if(mapReferences != null) {
                    for(int index=0;index<mapReferences.Count;index++) {
                        if(mappingController.CanAccessMap(mapReferences[index])) {
                            var mapBinder = new MapBinder(mapReferences[index]);
                            var appBinderNode = new AppBinderNode(mapBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction);
                            allMapsNode.Nodes.Add(appBinderNode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the application catalogs to the top level. The catalog named "Configuration" (any
        /// case) becomes the system admin group and appears only when ShowAppConfigCatalog is on.
        /// </summary>
        private void InitializeApplicationCatalogGroups() {
            List<CVCatalogGroup> catalogGroups = PrivaLiaAppClient.AppClientBinderController.GetAllCatalogs();
            foreach(CVCatalogGroup catalogGroup in catalogGroups) {
                AppCatalogGroupNode catalogGroupNode;
                if(string.Equals(catalogGroup.ObjectName, "Configuration", StringComparison.OrdinalIgnoreCase)) {
                    if(!PrivaLiaAppClient.UserPrefsController.UISettings.ShowAppConfigCatalog) {
                        continue;
                    }
                    catalogGroupNode = CreateSysConfigCatalogNode(catalogGroup);
                } else {
                    catalogGroupNode = CreateAppCatalogNode(catalogGroup);
                }
                // Simplified mode adds any catalog that ended up with children. Otherwise only
                // catalogs that no other catalog group lists as a child are added, because nested
                // ones were already built inside their parent by InitializeCatalogGroup.
                if(PrivaLiaAppClient.UISettings.SimplifiedCatalogMode) {
                    if(catalogGroupNode.HasChildren) {
                        Nodes.Add(catalogGroupNode);
                    }
                } else if(IsCatalogTopLevel(catalogGroup)) {
                    Nodes.Add(catalogGroupNode);
                }
            }
        }
        /// <summary>
        /// Only a top-level catalog named "Reports" (any case) receives the report groups, so a
        /// nested Reports catalog stays a plain catalog.
        /// </summary>
        private bool IsReportsCatalog(CVCatalogGroup cvCatalogGroup) {
            return cvCatalogGroup.Name.Equals("Reports", StringComparison.OrdinalIgnoreCase) && IsCatalogTopLevel(cvCatalogGroup);
        }
        /// <summary>
        /// Report entries are added before the binders and sub-catalogs so that the final sort in
        /// InitializeCatalogGroup orders them together. The type is set to ApplicationGroup only
        /// after building, so the sort-style lookup during the build uses the type the group had on
        /// entry.
        /// </summary>
        private AppCatalogGroupNode CreateAppCatalogNode(CVCatalogGroup cvCatalogGroup) {
            var catalogGroupNode = new AppCatalogGroupNode(cvCatalogGroup);
            if(IsReportsCatalog(cvCatalogGroup)) {
                InitializeReportCatalogGroup(catalogGroupNode);
            }
            InitializeCatalogGroup(catalogGroupNode);
            cvCatalogGroup.CatalogGroupType = CatalogGroupType.ApplicationGroup;
            return catalogGroupNode;
        }
        /// <summary>
        /// The type is set to SystemAdmin first, so the sort-style lookup inside
        /// InitializeCatalogGroup uses it. The user admin and rules binders are appended after that
        /// sort and keep their append order.
        /// </summary>
        private AppCatalogGroupNode CreateSysConfigCatalogNode(CVCatalogGroup cvCatalogGroup) {
            cvCatalogGroup.CatalogGroupType = CatalogGroupType.SystemAdmin;
            var catalogGroupNode = new AppCatalogGroupNode(cvCatalogGroup);
            InitializeCatalogGroup(catalogGroupNode);
            // The user admin binder appears only with read rights on it. The rules binder also
            // needs the Rules component to be licensed.
            AccessRights userAdminRights = CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(PrivaLiaAppClient.AppClientBinderController.UserAdminBinder.RecordId);
            if(userAdminRights.CanRead) {
                catalogGroupNode.Nodes.Add(new AppBinderNode(PrivaLiaAppClient.AppClientBinderController.UserAdminBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction));
            }
            if(CVEngine.Instance.LicenseManager.IsLicensed(PrivaLiaComponent.Rules)) {
                if(CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(PrivaLiaAppClient.AppClientBinderController.RulesBinder.RecordId).CanRead) {
                    catalogGroupNode.Nodes.Add(new AppBinderNode(PrivaLiaAppClient.AppClientBinderController.RulesBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction));
                }
            }
            return catalogGroupNode;
        }
        /// <summary>
        /// For example CVCatalogGroup "Reports" may be top-level, but may also be a sub-catalog if using a custom catalog.xml.
        /// A catalog listed inside another catalog group from the UISettings is not top-level.
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        private bool IsCatalogTopLevel(CVCatalogGroup group) {
            IDictionaryEnumerator catalogGroupEnumerator = PrivaLiaAppClient.UISettings.CatalogGroupSettingHashtable.GetEnumerator();
            while(catalogGroupEnumerator.MoveNext()) {
                if(catalogGroupEnumerator.Value != null) {
                    var catalogGroupSetting = (CatalogGroupSetting) catalogGroupEnumerator.Value;
                    CVCatalogGroup innerCatalogGroup = BindersAssemblyManager.GetCatalogGroup(catalogGroupSetting.ClassName);
                    // Costs one catalog lookup per stored group setting. For example, if some
                    // setting's catalog lists "Reports" in its CatalogList, a catalog whose
                    // ClassName is "Reports" is not top-level. Settings whose class name resolves
                    // to no catalog are ignored.
                    if(innerCatalogGroup != null && innerCatalogGroup.CatalogList.Contains(group.ClassName)) {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// The fixed groups are returned straight from their fields by type. Every other type falls
        /// back to a depth-first search of the tree by record id, which can return null, including
        /// when the node found is not a group node.
        /// </summary>
        private AppCatalogGroupNode GetCatalogGroupNode(CVCatalogGroup cvCatalogGroup) {
            switch(cvCatalogGroup.CatalogGroupType) {
                case CatalogGroupType.Favorites:
                    return favoritesCatalogNode;
                case CatalogGroupType.AllNavigation:
                    return allNavigationNode;
                case CatalogGroupType.Related:
                    return relatedNavigationNode;
                case CatalogGroupType.AllSearches:
                    return allSearchesNode;
                case CatalogGroupType.AllBookmarks:
                    return allBookmarksNode;
                case CatalogGroupType.Map:
                    return allMapsNode;
                default:
                    return GetTreeNode(cvCatalogGroup.RecordId) as AppCatalogGroupNode;
            }
        }
        /// <summary>
        /// Searches each top-level subtree in order and returns the first node whose item has the
        /// record id, or null if none does.
        /// </summary>
        private AppTreeNode GetTreeNode(long recordId) {
            AppTreeNode node = null;
            foreach(AppTreeNode topNode in Nodes) {
                node = GetTreeNode(topNode, recordId);
                if(node != null) {
                    return node;
                }
            }
            return node;
        }
        /// <summary>
        /// Pre-order search: the parent is tested before its children, so an ancestor sharing a
        /// record id with a descendant wins.
        /// </summary>
        private AppTreeNode GetTreeNode(AppTreeNode parent, long recordId) {
            if(parent.CVApplicationItem.RecordId == recordId) {
                return parent;
            }
            AppTreeNode node = null;
            foreach(AppTreeNode child in parent.Nodes) {
                node = GetTreeNode(child, recordId);
                if(node != null) {
                    return node;
                }
            }
            return node;
        }
        /// <summary>
        /// Walks up from the node until it finds a group node, so an item resolves to the nearest
        /// enclosing group. Running out of parents is reported as an error and gives null.
        /// </summary>
        private CVCatalogGroup GetCurrentCVCatalogGroup(AppTreeNode currentNode) {
            AppCatalogGroupNode catalogNode = currentNode as AppCatalogGroupNode;
            if(catalogNode != null) {
                return catalogNode.CVCatalogGroup;
            } else if(currentNode != null) {
                return GetCurrentCVCatalogGroup(currentNode.Parent as AppTreeNode);
            } 
            AppClientMessages.Error("Top tree node was not a catalog node.");
            return null;
        }
        /// <summary>
        /// Collapsing closes the whole subtree, while expanding opens only this level, so reopening
        /// a group shows its children collapsed.
        /// </summary>
        private void ToggleExpansion(TreeNodeAdv node) {
            if(node.Expanded) {
                node.CollapseAll();
            } else {
                node.Expand();
            }
        }
        /// <summary>
        /// The selected item is made current before the menu opens so that menu commands act on it.
        /// Group-specific entries are set only when a group is selected; otherwise the menu keeps
        /// its earlier configuration.
        /// </summary>
        private void ShowMenu(Point menuTopLeft) {
            SetCurrentApplicationItem();
            if(SelectedNode is AppCatalogGroupNode) {
                CVCatalogGroup selectedCVCatalogGroup = ((AppCatalogGroupNode) SelectedNode).CVCatalogGroup;
                appCatalogMenu.SetApplicationCatalogGroupSpecifics(selectedCVCatalogGroup, false);
            }
            appCatalogMenu.Show(this, menuTopLeft);
        }
        private void OnAppClientTreeViewShowContextMenu(object sender, Syncfusion.Windows.Forms.ShowContextMenuEventArgs e) {
            ShowMenu(LastMousePositionToClient());
        }
        #endregion

        #region EVENT SUBSCRIPTIONS
        /// <summary>
        /// Both the user-prefs and data controllers raise the same settings event;
        /// OnUpdateUISettings tells them apart by sender.
        /// </summary>
        private void AssignEventListeners() {
            PrivaLiaAppClient.UserPrefsController.UpdateAppCatalogUISettingsEvent += OnUpdateUISettings;
            PrivaLiaAppClient.AppClientDataController.UpdateAppCatalogUISettingsEvent += OnUpdateUISettings;
        }
        #endregion

        #region PUBLIC
        /// <summary>
        /// Gives the index inside All Navigation of the first subgroup present, checking Related,
        /// then All Searches, then All Bookmarks, or -1 when none is attached. Nodes above that
        /// index are the recommended items that LoadRelatedNavigation inserts at the top.
        /// </summary>
        private int GetRelatedNavIndex() {
            if(allNavigationNode.Nodes.Contains(relatedNavigationNode)) {
                return allNavigationNode.Nodes.IndexOf(relatedNavigationNode);
            }
            if(allNavigationNode.Nodes.Contains(allSearchesNode)) {
                return allNavigationNode.Nodes.IndexOf(allSearchesNode);
            }
            if(allNavigationNode.Nodes.Contains(allBookmarksNode)) {
                return allNavigationNode.Nodes.IndexOf(allBookmarksNode);
            }
            return -1;
        }
        /// <summary>
        /// Depth-first: children are sized before their parent. A null or empty collection returns
        /// at once, which also ends the recursion at leaves.
        /// </summary>
        private void SetNodeSizes(TreeNodeAdvCollection nodes) {
            if(nodes== null || nodes.Count==0) {
                return;
            }
            foreach(AppTreeNode node in nodes) {
                if(node != null) {
                    SetNodeSizes(node.Nodes);
                    node.SetNodeSize(PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons);
                }
            }
        }
        /// <summary>
        /// Stores the current position of every top-level group in the settings. Dispose calls this
        /// so that a reordering done by dragging is kept.
        /// </summary>
        public void SaveCatalogGroupNodeIndeces() {
            foreach(TreeNodeAdv node in Nodes) {
                if(node is AppCatalogGroupNode) {
                    var topCatalogGroupNode = (AppCatalogGroupNode)node;
                    SetCatalogGroupNodeIndex(topCatalogGroupNode);
                }
            }
        }
        /// <summary>
        /// Rebuilds the navigation for one sheet. Recommended searches and the sheet's bookmarks go
        /// to the very top of All Navigation, and the remaining readable searches plus the
        /// bookmarks go into Related. An empty sheet name removes the Related group instead.
        /// </summary>
        public void LoadRelatedNavigation(DBNavItemCollection navItems, StringCollection recommendedSearches, string currentSheetName, long recordId) {
            int relatedNavIndex = GetRelatedNavIndex();
            // Drops the recommended items left from the previous sheet, which sit above the first
            // subgroup. For example, with two old recommended searches, Related is at index 2, so
            // the loop removes index 0 twice.
            if(relatedNavIndex>0) {
                for(int i=0;i<relatedNavIndex;i++) {
                    allNavigationNode.Nodes.RemoveAt(0);
                }
            }
            
            if(StringEval.IsEmpty(currentSheetName)) {
                if(allNavigationNode.Nodes.Contains(relatedNavigationNode)) {
                    allNavigationNode.Nodes.Remove(relatedNavigationNode);
                }
            } else if(!allNavigationNode.Nodes.Contains(relatedNavigationNode)){
                // When Related is not attached, it is placed where the first existing subgroup
                // sits, which puts it ahead of All Searches and All Bookmarks, or appended if
                // neither subgroup is attached.
                relatedNavigationNode.SetNodeSize(PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons);
                int relatedIndex = GetRelatedNavIndex();
                if(relatedIndex >= 0) {
                    allNavigationNode.Nodes.Insert(relatedIndex,relatedNavigationNode);
                } else {
                    allNavigationNode.Nodes.Add(relatedNavigationNode);
                }
            }
            // Related is emptied on every call, even when the sheet name is empty, so content from
            // an earlier sheet never lingers.
            relatedNavigationNode.Nodes.Clear();
            var sortedNodes = new TreeNodeAdvCollection();
            SheetSetting sheetSetting = UISettings.GetSheetSetting(recordId);
            foreach(DBNavItem dbNavItem in navItems) {
                if(CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(dbNavItem.AppSpecId).CanRead) {
                    if(dbNavItem is DBSearch) {
                        // The invocation count is reset, then taken from this sheet's saved search
                        // setting when there is one. A search with no saved setting therefore ends
                        // up with zero.
                        dbNavItem.TimesInvoked = 0;
                        if(sheetSetting != null) {
                            var searchSetting = sheetSetting.GetSearchSetting(dbNavItem.Name);
                            if(searchSetting != null) {
                                dbNavItem.TimesInvoked = searchSetting.TimesInvoked;
                            }
                        }
                        var appSearchNode = new AppSearchNode(dbNavItem as DBSearch, PrivaLiaAppClient.AppClientDataController.OpenSearchAction);
                        appSearchNode.SetNodeSize(PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons);
                        // A search listed as recommended goes only to the top block, not into
                        // Related. A null recommendation list sends every search to Related.
                        if(recommendedSearches != null && recommendedSearches.Contains(dbNavItem.Name)) { 
                            sortedNodes.Add(appSearchNode);
                        } else {
                            relatedNavigationNode.Nodes.Add(appSearchNode);
                        }
                    }
                }
            }
            
            // Bookmarks are matched to the sheet by record id. Each match appears twice, as one
            // node in Related and a separate new node in the top block, because one node can have
            // only one parent.
            IDictionaryEnumerator myEnumerator = PrivaLiaAppClient.UserBookmarks.Bookmarks.GetEnumerator();

            while(myEnumerator.MoveNext()) {
                if(myEnumerator.Value != null) {
                    SnapshotSetting snapshotSetting = myEnumerator.Value as SnapshotSetting;
                    if(snapshotSetting != null && snapshotSetting.RecordId == recordId) {
                        var snapshotNode = new AppSnapshotNode(snapshotSetting,
                            PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction);
                        snapshotNode.SetNodeSize(PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons);
                        relatedNavigationNode.Nodes.Add(snapshotNode);
                        sortedNodes.Add(new AppSnapshotNode(snapshotSetting, PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction));
                    }
                }
            }
            // Only Related is sorted; the top block keeps the order in which searches and
            // bookmarks were met.
            relatedNavigationNode.Nodes.Sort(new AppClientTreeNodeComparer(SortStyle.Custom));
            if(sortedNodes.Count >0) {
                SetNodeSizes(sortedNodes);
                // The top block is inserted at index 0 in one step, ahead of the subgroups; the
                // next call finds and removes it through GetRelatedNavIndex.
                allNavigationNode.Nodes.InsertRange(0, sortedNodes);
            }
        }
        /// <summary>
        /// Use before OpenFavorites on startup
        /// </summary>
        public void SetTreeViewLook() {
            // The image list must match the icon size, since SetNodeSizes only resizes the nodes
            // themselves.
            if(PrivaLiaAppClient.UISettings.UseLargeAppCatalogIcons) {
                LeftImageList = AppUICommonUtil.GetLargeBinderItemImageList();
            } else {
                LeftImageList = AppUICommonUtil.GetSmallBinderItemImageList();
            }
            
            SetNodeSizes(Nodes);
        }
        /// <summary>
        /// Opens every favorite in the order its node appears, by setting the relevant controller's
        /// current item and invoking that controller's action. Favorites that are not a binder,
        /// snapshot or search are skipped.
        /// </summary>
        public void OpenFavorites() {
            BinderController binderController = PrivaLiaAppClient.AppClientBinderController;
            DataController dataController = PrivaLiaAppClient.AppClientDataController;
            foreach(AppTreeNode favoriteAppTreeNode in favoritesCatalogNode.Nodes) {
                CVApplicationItem cvAppItem = favoriteAppTreeNode.CVApplicationItem;
                CVSnapshot cvSnapshot = cvAppItem as CVSnapshot;
                if(cvAppItem is CVBinder) {
                    binderController.CurrentBinder = cvAppItem as CVBinder;
                    binderController.OpenBinderAction.Invoke();
                } else if(cvSnapshot!=null) {
                    binderController.CurrentSnapshot = cvSnapshot;
                    binderController.LoadSnapshotAction.Invoke();
                } else if(cvAppItem is CVSearch) {
                    dataController.CurrentApplicationItem = cvAppItem;
                    dataController.OpenSearchAction.Invoke();
                }
            }
        }
        public void SetHelpString(HelpProvider helpProvider) {
            helpProvider.SetShowHelp(this, true);
            helpProvider.SetHelpString(this, Resource.String("ApplicationCatalog.HelpText"));
        }
        /// <summary>
        /// Auto-hide is switched off before the buttons are configured and then set to the saved
        /// state, so the saved state is applied last.
        /// </summary>
        public void SetDocking(DockingManager dockingManager) {
            dockingManager.DockControl(this, mainForm, PrivaLiaAppClient.UISettings.AppCatalogAnchorStyle,
                PrivaLiaAppClient.UISettings.AppCatalogWidth);
            dockingManager.SetAutoHideMode(this, false);
            dockingManager.SetCloseButtonVisibility(this, false);
            dockingManager.SetAutoHideButtonVisibility(this, PrivaLiaAppClient.UISettings.AppCatalogAutoHide);
            dockingManager.SetAutoHideMode(this, PrivaLiaAppClient.UISettings.AppCatalogAutoHideState);
        }
        /// <summary>
        /// Starts label editing on the named report in My Reports; a name not found there does
        /// nothing.
        /// </summary>
        public void RenameReport(string reportName) {
            AppReportNode node = FindReportNode(reportName);
            if(node != null)
                BeginEdit(node);
        }
        #endregion

        #region OVERRIDES
        /// <summary>
        /// Group positions are saved on dispose so the user's order survives the next start. The
        /// map listener is removed only if it was added in the constructor, the report listeners always.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                SaveCatalogGroupNodeIndeces();
                AppObjectRepository appObjectRepository = CVEngine.Instance.GetAppObjectProvider();
                appObjectRepository.AppObjectCreatedEvent -= OnAppObjectCreated;
                appObjectRepository.AppObjectDeletedEvent -= OnAppObjectDeleted;
                // The tracker is unhooked, disposed and set to null. The null check keeps a
                // repeated Dispose from touching it again.
                if(treeViewDragHighlightTracker != null) {
                    treeViewDragHighlightTracker.QueryAllowedPositionsForNode -= OnQueryAllowedPositionsForNode;
                    ((IDisposable) treeViewDragHighlightTracker).Dispose();
                    treeViewDragHighlightTracker = null;
                }
                // The non-null callback shows the constructor subscribed. The controller is
                // fetched again from the mapping session to unsubscribe.
                if(mapReferencesListChangedCallback != null) {
                    MappingController mapCtrl = MappingSession.Instance.GetMapController();
                    mapCtrl.OnMapReferencesListChanged -= mapReferencesListChangedCallback;
                }
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Keeps the saved catalog width in step with the control, so the next start sizes and
        /// docks it the same way.
        /// </summary>
        protected override void OnResize(System.EventArgs e) {
            base.OnResize(e);
            PrivaLiaAppClient.UISettings.AppCatalogWidth = this.Width;
        }
        /// <summary>
        /// Makes the selected node's item current everywhere. A sheet node sets the current sheet
        /// and then passes its binder on as the current item. The second flag to
        /// SetCurrentCatalogGroup is true only when the item is not the group itself. Without a
        /// selected tree node, nothing changes.
        /// </summary>
        public override void SetCurrentApplicationItem() {
            AppTreeNode node = SelectedNode as AppTreeNode;
            if (node != null) {
                var cvAppItem = node.CVApplicationItem;
                var sheetNode = node as AppSheetNode;
                if (sheetNode != null) {
                    PrivaLiaAppClient.AppClientBinderController.CurrentSheet = sheetNode.CVApplicationItem as CVSheet;
                    cvAppItem = sheetNode.CVBinder;
                }
                CVCatalogGroup cvCatalogGroup = GetCurrentCVCatalogGroup(node);
                PrivaLiaAppClient.UserPrefsController.SetCurrentAppItem(cvAppItem);
                PrivaLiaAppClient.UserPrefsController.SetCurrentCatalogGroup(cvCatalogGroup, !cvAppItem.Equals(cvCatalogGroup));
                PrivaLiaAppClient.AppClientBinderController.SetCurrentAppItem(cvAppItem);
                PrivaLiaAppClient.AppClientDataController.SetCurrentAppItem(cvAppItem);
                // The mapping controller is informed only when mapping was available at
                // construction.
                if(mappingController != null) {
                    mappingController.SetCurrentAppItem(cvAppItem);
                }
            }
        }
        #endregion

        #region EVENT HANDLERS
        #region components - autogenerated code
        /// <summary>
        /// Drop support is switched on inside a guard, so a failure is reported as an error rather
        /// than stopping construction.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ShowLines = false;
            this.FullRowSelect = true;
            this.EnableIntelliMouse = true;
            this.HotTracking = true;
            
            try {
                AllowDrop = true;
            }catch(Exception e) {
                AppClientMessages.Error(e);
            }
        }
        #endregion

        /// <summary>
        /// Runs after validation passed. If the rename is refused, the label reverts to the
        /// report's stored name so that the node does not show a name that was never saved.
        /// </summary>
        private void OnNodeEditorValidated(object sender, TreeNodeAdvEditEventArgs e) {
            var node = e.Node as AppReportNode;
            if(node != null) {
                if(!node.ChangeReportName(e.Label)) {
                    node.Text = node.ReportSpec.AppSpecification.ObjectName;
                }
            }
        }
        /// <summary>
        /// Rejects the edit for any non-report node or an invalid name, and ends editing instead of
        /// keeping the editor open.
        /// </summary>
        private void OnNodeEditorValidating(object sender, TreeNodeAdvCancelableEditEventArgs e) {
            var node = e.Node as AppReportNode;
            if(node == null || !node.ValidateReportName(e.Label)) {
                e.Cancel = true;
                e.ContinueEditing = false;
            }
        }
        /// <summary>
        /// Only report nodes can be renamed in place; label editing is cancelled for every other
        /// node.
        /// </summary>
        private void OnBeforeEdit(object sender, TreeNodeAdvBeforeEditEventArgs e) {
            if(! (e.Node is AppReportNode)) {
                e.Cancel = true;
            }
        }
        #region START DRAG-DROP
        /// <summary>
        /// Only the first dragged node is used. Group nodes are tested first: only application
        /// groups may be dragged, as a move, and other groups cannot be dragged at all. Any other
        /// tree node is dragged as a copy.
        /// </summary>
        private void OnItemDrag(object sender, ItemDragEventArgs args) {
            var nodeCollection = (TreeNodeAdv[]) args.Item;
            AppCatalogGroupNode catalogNode = nodeCollection[0] as AppCatalogGroupNode;
            AppTreeNode appNode = nodeCollection[0] as AppTreeNode;
            if(catalogNode != null) {
                if(catalogNode.CatalogGroupType == CatalogGroupType.ApplicationGroup) {
                    DoDragDrop(catalogNode, DragDropEffects.Move);
                }
            } else if (appNode !=null) {
                DoDragDrop(appNode, DragDropEffects.Copy);
            }
        }
        #endregion

        /// <summary>
        /// Pressing Escape during a drag cancels it.
        /// </summary>
        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs args) {
            if(args.EscapePressed) {
                args.Action = DragAction.Cancel;
            }
        }
        #region DRAGOVER 
        /// <summary>
        /// Decides the drag effect under the pointer. A dragged group may move onto a group node. A
        /// dragged binder, bookmark or search may copy. Anything else, or a group over a non-group
        /// node, gets no effect. The highlight is updated in every case.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs args) {
            bool canDrag = false;
            Point loc = PointToClient(new Point(args.X, args.Y));
            TreeNodeAdv destinationCatalgoryGroupNode = GetNodeAtPoint(loc);
            // Cleared first, so a payload not recognized below leaves no stale source for the
            // allowed-positions query.
            currentSourceNode = null;
            if (args.Data.GetDataPresent(typeof(AppCatalogGroupNode)) && destinationCatalgoryGroupNode is AppCatalogGroupNode) {
                var data = (AppCatalogGroupNode)args.Data.GetData(typeof(AppCatalogGroupNode));
                if(data != null) {
                    currentSourceNode = data;
                    canDrag = CanDrop(data,destinationCatalgoryGroupNode);
                    args.Effect = canDrag ? DragDropEffects.Move : DragDropEffects.None;
                }
            } else {
                AppTreeNode sourceNode = null;
                if (args.Data.GetDataPresent(typeof(AppBinderNode))) {
                    sourceNode = (AppBinderNode)args.Data.GetData(typeof(AppBinderNode));
                } else if (args.Data.GetDataPresent(typeof(AppSnapshotNode))) {
                    sourceNode = (AppSnapshotNode)args.Data.GetData(typeof(AppSnapshotNode));
                } else if (args.Data.GetDataPresent(typeof(AppSearchNode))) {
                    sourceNode = (AppSearchNode)args.Data.GetData(typeof(AppSearchNode));
                }
                if (sourceNode!= null) {
                    currentSourceNode = sourceNode;
                    canDrag = CanDrop(sourceNode, destinationCatalgoryGroupNode);
                } else {
                    canDrag = false;
                }
                args.Effect = (canDrag) ? DragDropEffects.Copy : DragDropEffects.None;
            }
            treeViewDragHighlightTracker.SetHighlightNode(destinationCatalgoryGroupNode, loc);
        }
        /// <summary>
        /// Refuses drags from another tree, over empty space, onto the node itself or onto its
        /// current parent. Groups may drop only onto application groups, and other items only onto
        /// Favorites.
        /// </summary>
        private bool CanDrop(TreeNodeAdv sourceNode, TreeNodeAdv destinationNode) {
            if (sourceNode.TreeView != this || destinationNode == null || destinationNode == sourceNode.Parent || destinationNode == sourceNode) {
                return false;
            }
            if (destinationNode is AppCatalogGroupNode && sourceNode is AppCatalogGroupNode) {
                if (((AppCatalogGroupNode) destinationNode).CatalogGroupType == CatalogGroupType.ApplicationGroup) {
                    return true;
                }
            } else if (destinationNode is AppCatalogGroupNode && sourceNode is AppTreeNode) {
                if (((AppCatalogGroupNode)destinationNode).CatalogGroupType == CatalogGroupType.Favorites) {
                    return true;
                }
            }
            return false;
        }
        #endregion
        private void OnDragLeave(object sender, EventArgs args) {
            treeViewDragHighlightTracker.ClearHighlightNode();
        }
        /// <summary>
        /// Reads the target and drop position from the tracker before clearing it. A dragged group
        /// is moved before, after or into the target. An item is marked favorite when dropped on
        /// Favorites and then selected in the target, reusing an existing child for the same item
        /// or adding a new node.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs args) {
            var catalogNodeBeingMoved = (AppCatalogGroupNode)args.Data.GetData(typeof(AppCatalogGroupNode));
            AppTreeNode appItemBeingCopied=null;
            if (args.Data.GetDataPresent(typeof(AppBinderNode))) {
                appItemBeingCopied = (AppBinderNode)args.Data.GetData(typeof(AppBinderNode));
            } else if (args.Data.GetDataPresent(typeof(AppSearchNode))) {
                appItemBeingCopied = (AppSearchNode)args.Data.GetData(typeof(AppSearchNode));
            } else if (args.Data.GetDataPresent(typeof(AppSnapshotNode))) {
                appItemBeingCopied = (AppSnapshotNode)args.Data.GetData(typeof(AppSnapshotNode));
            }
            var targetNode = treeViewDragHighlightTracker.HighlightNode as AppCatalogGroupNode;
            TreeViewDropPositions dropPosition = treeViewDragHighlightTracker.DropPosition;
            treeViewDragHighlightTracker.ClearHighlightNode();
            currentSourceNode = null;
            if (targetNode != null) { 
                if (catalogNodeBeingMoved != null) {
                    switch(dropPosition) {
                        case TreeViewDropPositions.AboveNode:
                            catalogNodeBeingMoved.Move(targetNode, NodePositions.Before);
                            break;
                        case TreeViewDropPositions.BelowNode:
                            catalogNodeBeingMoved.Move(targetNode, NodePositions.After);
                            break;
                        // Dropping on a group moves the dragged group inside it and expands the
                        // target so that the moved group stays visible.
                        case TreeViewDropPositions.OnNode:
                            catalogNodeBeingMoved.Move(targetNode.Nodes);
                            targetNode.Expand();
                            break;
                    }
                    
                    // Returns right after a group move, so the item-copy branch below never runs
                    // for a group payload.
                    SelectedNode = catalogNodeBeingMoved;
                    return;
                }
                // Bookmarks carry their own IsFavorite flag, whereas other items are registered in
                // the settings' favorite list by record id, and only if not already there.
                if(appItemBeingCopied != null) {
                    if(targetNode.CatalogGroupType == CatalogGroupType.Favorites) {
                        if(appItemBeingCopied is AppSnapshotNode) {
                            var appTreeNode = (AppSnapshotNode) appItemBeingCopied;
                            var snapshot = (CVSnapshot) appTreeNode.CVApplicationItem;
                            var snapshotSetting = snapshot.SnapshotSetting;
                            if(!snapshotSetting.IsFavorite) {
                                snapshotSetting.IsFavorite = true;
                            }
                        }else if(!PrivaLiaAppClient.UISettings.IsAppItemFavorite(appItemBeingCopied.CVApplicationItem.RecordId)) {
                            PrivaLiaAppClient.UISettings.AddAppObjectToFavorites(appItemBeingCopied.CVApplicationItem.RecordId);
                        }
                    }
                    // GetChildApplicationItemNode finds an existing node for the same item, so a
                    // second drop does not add a duplicate. A new node is added only when the
                    // dragged node can supply its action.
                    SelectedNode = targetNode.GetChildApplicationItemNode(appItemBeingCopied.CVApplicationItem);
                    if (SelectedNode == null && 
                        appItemBeingCopied is IActionable) {
                        SelectedNode = targetNode.AddApplicationItemNode(appItemBeingCopied.CVApplicationItem,
                            ((IActionable)appItemBeingCopied).Action);
                    }
                    targetNode.Expand();
                }
            }
        }
        /// <summary>
        /// The node's index is refreshed first, then saved with its record id and group type as the
        /// key.
        /// </summary>
        public void SetCatalogGroupNodeIndex(AppCatalogGroupNode node) {
            node.SetIndex();
            PrivaLiaAppClient.UISettings.SetCatalogGroupSettingIndex(node.RecordId, node.CatalogGroupType, node.Index);
        }
        /// <summary>
        /// Offers drop positions only around application groups other than the one being dragged,
        /// and only above or below, never on. Every other node gets none.
        /// </summary>
        private void OnQueryAllowedPositionsForNode(object sender, QueryAllowedPositionsEventArgs args) {
            if(args.HighlightNode is AppCatalogGroupNode) {
                if (args.HighlightNode == currentSourceNode || ((AppCatalogGroupNode)args.HighlightNode).CatalogGroupType != CatalogGroupType.ApplicationGroup) {
                    args.AllowedPositions = 0;
                } else {
                    args.AllowedPositions = (TreeViewDropPositions.AboveNode | TreeViewDropPositions.BelowNode);
                }
                // The top and bottom sensitivity zones are each half the node height, so the two
                // halves of the node cover the whole row.
                treeViewDragHighlightTracker.EdgeSensitivityAtBottom = args.HighlightNode.Height/2;
                treeViewDragHighlightTracker.EdgeSensitivityOnTop = args.HighlightNode.Height/2;
                args.ShowSelectionHighlight = false;
            } else {
                args.AllowedPositions = 0;
            }
        }
        private void OnKeyDown(object sender, KeyEventArgs e) {
            Keys key = e.KeyCode;
            switch(key) {
                #region RETURN
                case Keys.Return:
                    // Return runs the selected node's action if it has one, and also toggles it if
                    // it is a group; a node that is both does both.
                    if(SelectedNode is IActionable) {
                        ((IActionable) SelectedNode).Action.Invoke();
                    }
                    if(SelectedNode is AppCatalogGroupNode) { 
                        ToggleExpansion(SelectedNode);
                    }
                    break;
                #endregion
            }
        }
        /// <summary>
        /// In single-group mode, expanding a group collapses every other expanded top-level group.
        /// A top node for which IsParent holds is descended into by CloseSiblings rather than
        /// collapsed.
        /// </summary>
        private void OnBeforeExpand(object sender, TreeViewAdvCancelableNodeEventArgs e) {
            if(singleCatalogGroupOpen && e.Node is AppCatalogGroupNode) {
                AppCatalogGroupNode nodeBeingExpanded = (AppCatalogGroupNode) e.Node;
                foreach(TreeNodeAdv topNode in Nodes) {
                    if(nodeBeingExpanded.IsParent(topNode)) {
                        CloseSiblings(topNode,nodeBeingExpanded);
                    } else if(topNode.Expanded && !topNode.Equals(nodeBeingExpanded)) {
                        topNode.Expanded = false;
                    }
                }
            }
        }
        /// <summary>
        /// Recursive: it descends along the nodes for which IsParent holds and collapses any other
        /// expanded node at each level, except the expanding group itself.
        /// </summary>
        private void CloseSiblings(TreeNodeAdv parent, AppCatalogGroupNode catalogNode) {
            foreach(TreeNodeAdv node in parent.Nodes) {
                if(catalogNode.IsParent(node)) {
                    CloseSiblings(node, catalogNode);
                } else if(node.Expanded && !node.Equals(catalogNode)){
                    node.Expanded = false;
                }
            }
        }
        /// <summary>
        /// Active only when the settings ask for double-click to run items. The item is made
        /// current before its action runs, and the completion event follows.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e) {
            if(PrivaLiaAppClient.UISettings.DoubleClickApplicationItems) {
                SetCurrentApplicationItem();
                if(SelectedNode is IActionable) {
                    ((IActionable) SelectedNode).Action.Invoke();
                    if(UIActivityCompletedEvent != null) {
                        UIActivityCompletedEvent(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Any label edit is cancelled first. Only a left click on a node acts, and the node under
        /// the mouse is selected before anything else.
        /// </summary>
        private void OnClick(object sender, EventArgs e) {
            if (IsEditing) {
                CancelEditMode();
            }
            TreeNodeAdv node = PointToNode(this.PointToClient(Control.MousePosition));
            var args = e as MouseEventArgs;
            if(args != null && args.Button == MouseButtons.Left && node !=null) {
                SelectedNode = node;

                // With double-click mode on, a single click on a binder only toggles it, leaving
                // the open action to OnDoubleClick.
                if(PrivaLiaAppClient.UISettings.DoubleClickApplicationItems && SelectedNode is AppBinderNode) {
                    ToggleExpansion(SelectedNode);
                } else if(SelectedNode is AppCatalogGroupNode) {
                    // The Dashboard group opens the dashboard binder, all other groups expand or collapse
                    if(((AppCatalogGroupNode) SelectedNode).CVCatalogGroup.CatalogGroupType == CatalogGroupType.Dashboard) {
                        PrivaLiaAppClient.UserPrefsController.SetCurrentAppItem(PrivaLiaAppClient.AppClientBinderController.DashboardBinder);
                        PrivaLiaAppClient.AppClientBinderController.SetCurrentAppItem(PrivaLiaAppClient.AppClientBinderController.DashboardBinder);
                        PrivaLiaAppClient.AppClientDataController.SetCurrentAppItem(PrivaLiaAppClient.AppClientBinderController.DashboardBinder);
                        PrivaLiaAppClient.AppClientBinderController.OpenBinderAction.Invoke();
                    } else {
                        ToggleExpansion(SelectedNode);
                    }
                } else {
                    // Other nodes run their action on a single click, followed by the completion
                    // event.
                    if(SelectedNode is IActionable) {
                        ((IActionable) SelectedNode).Action.Invoke();
                        if(UIActivityCompletedEvent != null) {
                            UIActivityCompletedEvent(this, new System.EventArgs());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A right click keeps the node the base class recorded on right mouse-down, so the context
        /// menu acts on that node. Any other press selects the node under the pointer. The
        /// selection is then made current, and the recorded node is cleared for the next press.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e) {
            if(RMouseDownNode != null && e.Button == MouseButtons.Right) {
                this.SelectedNode = RMouseDownNode;
            } else {
                SelectedNode = PointToNode(PointToClient(Control.MousePosition));  
            }
            SetCurrentApplicationItem();
            RMouseDownNode = null;
        }
        #region OnUpdateApplicationItemStatus
        /// <summary>
        /// Keeps the navigation groups in step with binder and bookmark changes, then repaints.
        /// </summary>
        public void OnUpdateApplicationItemStatus(object sender, ApplicationItemStatusEventArgs args) {
            switch(args.ItemStatus) {
                // Related navigation belongs to an open sheet, so it is removed once no binder is
                // displayed.
                case BinderManagementStatus.BinderRemoved:
                    //we still likely have items. simply not binders open.
                    if(! PrivaLiaAppClient.AppClientBinderController.HasDisplayedBinders()) {
                        if(allNavigationNode.Nodes.Contains(relatedNavigationNode)) {
                            allNavigationNode.Nodes.Remove(relatedNavigationNode);
                        }
                    }
                    break;
                // An empty All Bookmarks is attached under All Navigation before the first
                // bookmark is added. AttachAllNavigation then puts All Navigation itself on the
                // top level if it was not there yet.
                case BinderManagementStatus.BookmarkAdded:
                    if(args.CVApplicationItem is CVSnapshot) {
                        var cvSnapshot = args.CVApplicationItem as CVSnapshot;
                        if(!allBookmarksNode.HasChildren) {
                            allNavigationNode.Nodes.Add(allBookmarksNode);
                        }
                        allBookmarksNode.AddApplicationItemNode(cvSnapshot, PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction);
                        AttachAllNavigation();
                    }
                    break;
                // A removed bookmark is taken out of every group that may hold a copy of it: All
                // Bookmarks, the top block of All Navigation, Favorites and Related. All Bookmarks
                // is detached once it is empty.
                case BinderManagementStatus.BookmarkRemoved:
                    if(args.CVApplicationItem is CVSnapshot) {
                        var cvSnapshot = args.CVApplicationItem as CVSnapshot;
                        allBookmarksNode.RemoveApplicationItemNode(cvSnapshot);
                        if(!allBookmarksNode.HasChildren) {
                            allNavigationNode.Nodes.Remove(allBookmarksNode);
                        }
                        allNavigationNode.RemoveApplicationItemNode(cvSnapshot);
                        favoritesCatalogNode.RemoveApplicationItemNode(cvSnapshot);
                        relatedNavigationNode.RemoveApplicationItemNode(cvSnapshot);
                    }
                    break;
            }
            Refresh();	// refresh the control to make sure that all suddenly unhighlighted nodes are removed from view
        }
        #endregion
        #region OnUpdateUISettings
        /// <summary>
        /// Only events from the user-prefs controller or the data controller are handled; other
        /// senders are ignored. For the user-prefs controller, link hints need no catalog change.
        /// </summary>
        public void OnUpdateUISettings(object sender, UISettingsEventArgs e) {
            if(sender is UserPrefsController) {
                switch(e.Hint) {
                    case UISettingsEventArgs.UISettingsHint.Generic:
                    case UISettingsEventArgs.UISettingsHint.UserAddedLink:
                    case UISettingsEventArgs.UISettingsHint.UserChangedLinks:
                    case UISettingsEventArgs.UISettingsHint.UserRemovedLink:
                    case UISettingsEventArgs.UISettingsHint.UserAddedLinks:
                       break;
                    case UISettingsEventArgs.UISettingsHint.UserChangedAppCatalogIcons:
                        SetTreeViewLook();
                        break;
                    // Favorite toggles re-read the current favorite state and then add or remove
                    // the Favorites copy accordingly, so the same hint serves both directions.
                    case UISettingsEventArgs.UISettingsHint.UserAddedApplicationItemToFavorites: {
                        CVBinder favBinder = e.CVApplicationItem as CVBinder;
                        if(favBinder != null) {
                            if(PrivaLiaAppClient.UISettings.IsAppItemFavorite(favBinder.RecordId)) {
                                favoritesCatalogNode.AddApplicationItemNode(favBinder, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction);
                            } else {
                                favoritesCatalogNode.RemoveApplicationItemNode(favBinder);
                            } 
                        }
                        break;
                    }
                    case UISettingsEventArgs.UISettingsHint.UserAddedSearchToFavorites: {
                        CVSearch favSearch = e.CVApplicationItem as CVSearch;
                        if(favSearch != null) {
                            if(PrivaLiaAppClient.UISettings.IsAppItemFavorite(favSearch.RecordId)) {
                                favoritesCatalogNode.AddApplicationItemNode(favSearch, PrivaLiaAppClient.AppClientDataController.OpenSearchAction);
                            } else {
                                favoritesCatalogNode.RemoveApplicationItemNode(favSearch);
                            }
                        }
                        break;
                    }
                    case UISettingsEventArgs.UISettingsHint.UserAddedSearchToFavoritesFailed: {
                        CVDocSearch favDocSearch = e.CVApplicationItem as CVDocSearch;
                        if(favDocSearch != null) {
                            if(PrivaLiaAppClient.UISettings.IsAppItemFavorite(favDocSearch.RecordId)) {
                                favoritesCatalogNode.AddApplicationItemNode(favDocSearch, 
                                    new OpenDocumentSearchAction(PrivaLiaAppClient.AppClientDocumentManagementController, favDocSearch.DBDocSearch));
                            } else {
                                favoritesCatalogNode.RemoveApplicationItemNode(favDocSearch);
                            }
                        }
                        break;
                    }
                    case UISettingsEventArgs.UISettingsHint.UserAddedSnapshotToFavorites: {
                        CVSnapshot favSnapshot = e.CVApplicationItem as CVSnapshot;
                        if(favSnapshot != null) {
                            // Bookmarks are checked through the user-prefs controller rather than
                            // by record id, matching the per-bookmark favorite flag.
                            if(PrivaLiaAppClient.UserPrefsController.IsAppItemFavorite(favSnapshot)) {
                                    favoritesCatalogNode.AddApplicationItemNode(favSnapshot, 
                                        PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction);
                            }
                            else {
                                favoritesCatalogNode.RemoveApplicationItemNode(favSnapshot);
                            } 
                        }
                        break;
                    }
                    // Re-sorts one binder or group with its saved sort style. Any other item type
                    // keeps the default style but finds no node, so nothing is sorted.
                    case UISettingsEventArgs.UISettingsHint.UserResortedAppItems: {
                        AppTreeNode node = null;
                        SortStyle sortStyle = SortStyle.AlphaStraightASC;
                        if(e.CVApplicationItem is CVBinder) {
                            CVBinder binder = (CVBinder) e.CVApplicationItem;
                            sortStyle = PrivaLiaAppClient.UISettings.GetBinderSettingSortStyle(binder.RecordId);
                            node = GetTreeNode(binder.RecordId);
                        } else if(e.CVApplicationItem is CVCatalogGroup) {
                            CVCatalogGroup cvCatalogGroup = (CVCatalogGroup) e.CVApplicationItem;
                            sortStyle = PrivaLiaAppClient.UISettings.GetCatalogGroupSettingSortStyle(cvCatalogGroup.RecordId,cvCatalogGroup.CatalogGroupType);
                            node = GetCatalogGroupNode(cvCatalogGroup);
                        }
                        if(node != null) {
                            node.Nodes.Sort(new AppClientTreeNodeComparer(sortStyle));
                        }
                        break;
                    }
                    // A catalog reset rebuilds the whole tree, which drops the current expansion
                    // and selection.
                    case UISettingsEventArgs.UISettingsHint.UserResetCustomCatalogs:
                        PrivaLiaAppClient.AppClientBinderController.InitApplicationItemList();
                        InitializeCatalogGroups();
                        break;
                }
            }  else if(sender is DataController) {
                // A navigation refresh reloads searches and bookmarks and then, if a sheet is
                // active, rebuilds its related items.
                if(e.Hint == UISettingsEventArgs.UISettingsHint.UserRefreshedNavCatalogs) {
                    LoadNavCatalogGroups(true);
                    // The refresh emptied the Related group: it is filled again for the current sheet.
                    var sheet = PrivaLiaAppClient.GetActiveSheet() as Sheet;
                    if(sheet != null) {
                        LoadRelatedNavigation(sheet.DBNavItemCollection, sheet.RecommendedSearches, sheet.Name, sheet.RecordId);
                    }
                }
            }
        }
        #endregion
        #region OnMouseHover - change help
        /// <summary>
        /// Feeds the help panels with a description of the node under the pointer: a binder or
        /// sheet gives its binder, a search or bookmark gives its text, and a group gives the
        /// non-empty names of its direct children.
        /// </summary>
        private void OnMouseHover(object sender, EventArgs e) {
            Point loc = this.PointToClient(System.Windows.Forms.Control.MousePosition);
            var node = this.PointToNode(loc) as AppTreeNode;

            bool isBinderNode = node is AppBinderNode;
            bool isSheetNode = node is AppSheetNode;

            #region Binders,Central
            if(isBinderNode || isSheetNode) {
                CVBinder cvBinder = null;
                if(isBinderNode) {
                    cvBinder = node.CVApplicationItem as CVBinder;
                } else if(isSheetNode) {
                    cvBinder = ((AppSheetNode) node).CVBinder;
                }
                PrivaLiaAppClient.UpdateHelpEventHandler(cvBinder, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.SheetNode));
            #endregion
            } else if(node is AppSearchNode) {
                // The plain description is the expanded display name. For a search, the rich text
                // comes from the search's own context description.
                DBNavItem navItem = ((CVNavItem) node.CVApplicationItem).DBNavItem;
                string desc = navItem.ExpandedDisplayName;
                string richText = navItem.ExpandedDisplayName;
                if(navItem is DBSearch) {
                    richText = ((DBSearch) navItem).GetRichTextContextDesc();
                }
                var args = new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.NavigationNode,desc,richText);
                PrivaLiaAppClient.UpdateHelpEventHandler(node.CVApplicationItem as CVNavItem, args);
            } else if(node is AppSnapshotNode) {
                var cvSS = (CVSnapshot) node.CVApplicationItem;
                var args = new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.SnapshotNode,cvSS.Name, cvSS.Name);
                PrivaLiaAppClient.UpdateHelpEventHandler(cvSS, args);
            } else if(node is AppCatalogGroupNode) {
                var appCatalogHelpItemList = new StringCollection();
                foreach(AppTreeNode childNode in node.Nodes) {
                    if(StringEval.HasValue(childNode.Text)) {
                        appCatalogHelpItemList.Add(childNode.Text);
                    }
                }
                // The technical help panel is filled too only when the settings show it.
                PrivaLiaAppClient.MainForm.HelpPanel.LoadApplicationItemList(node.Text,appCatalogHelpItemList,((AppCatalogGroupNode) node).CatalogGroupType);
                if(PrivaLiaAppClient.UISettings.ShowTechnicalHelpPanel) {
                    PrivaLiaAppClient.MainForm.TechnicalHelpPanel.LoadApplicationItemList(node.Text,appCatalogHelpItemList,((AppCatalogGroupNode) node).CatalogGroupType);
                }
            }
        }
        #endregion
        /// <summary>
        /// Rebuilds the maps group when the map list changes and, if a map is active, selects and
        /// makes current each node whose first sheet name matches the active map's name (ignoring
        /// case). With several matches, the last one stays selected.
        /// </summary>
        private void mapController_MapReferencesListChanged(object sender, EventArgs e) {
            InitializeMapCatalogGroups();
            if(mappingController.ActiveMap != null) {
                for(int i=0;i<allMapsNode.Nodes.Count;i++) {
                    var mapNode = (AppBinderNode) allMapsNode.Nodes[i];
                    var mapBinder = (MapBinder) mapNode.CVApplicationItem;
                    if(StringEval.IsEqualNoCase(mapBinder.SheetList[0].ObjectName,mappingController.ActiveMap.MapReference.AppSpecification.ObjectName)) {
                        SelectedNode = mapNode; 
                        SetCurrentApplicationItem();
                    }
                }
            }
        }
        #endregion
    }
}

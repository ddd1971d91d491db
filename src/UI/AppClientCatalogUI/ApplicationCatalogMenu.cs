/*
 * Builds the right-click popup menu for the application catalog by putting all of its items under
 * one parent item. The constructor runs four section builders in order: catalog-wide settings,
 * group color, sort, and per-entry commands for binders, snapshots, searches, lists, reports, maps
 * and favorites. After each of the first three it records the item count as a separator index, so
 * the order of those calls decides where separators fall. Two color popups set the group colors:
 * picking a color stores it through the user-preferences controller, closes the popup and clicks
 * the owning drop-down item. SetApplicationCatalogGroupSpecifics preselects both popups from a
 * group's current colors.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.AppUICommon.Mapping.PlatformBase;
using PrivaLia.AppUIWinForm;
using PrivaLia.Application.Catalogs;
using PrivaLia.Utility;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System.Drawing;

namespace PrivaLia.AppClient.UI.AppClientCatalogUI
{
    public class ApplicationCatalogMenu : PopupMenu
    {
        #region
        /// <summary>
        /// Stays null when mapping is unavailable, and then the four map items are never created or
        /// added.
        /// </summary>
        readonly MappingController mappingController;
        readonly ParentMenuItemCV parentBarItem;
        MenuItemCV useLargeIconsMenuItem;
        MenuItemCV changeDockPositionMenuItem;
        MenuItemCV closeAllMenuItem;
        MenuItemCV sortCatalogAscMenuItem;
        MenuItemCV sortCatalogDescMenuItem;
        DropDownMenuItemCV changeGroupItemColorMenuItem;
        DropDownMenuItemCV changeGroupViewColorMenuItem;
        MenuItemCV openBinderItemMenuItem;
        MenuItemCV openBinderItemNewWindowMenuItem;
        MenuItemCV openSnapshotItemMenuItem;
        MenuItemCV driveContextSnapshotMenuItem;
        MenuItemCV closeBinderItemMenuItem;
        MenuItemCV closeSnapshotItemMenuItem;
        MenuItemCV deleteSnapshotMenuItem;
        MenuItemCV loadNavSearchMenuItem;
        MenuItemCV loadNavSearchDefaultsMenuItem;
        MenuItemCV closeNavSearchMenuItem;
        MenuItemCV deleteNavSearchMenuItem;
        MenuItemCV loadNavListMenuItem;
        MenuItemCV closeNavListMenuItem;
        MenuItemCV addToFavoritesMenuItem;
        MenuItemCV addMapReferenceMenuItem;
        MenuItemCV newMapMenuItem;
        MenuItemCV removeMapMenuItem;
        MenuItemCV mapRefPropertiesMenuItem;
        MenuItemCV deleteReportMenuItem;
        MenuItemCV renameReportMenuItem;
        MenuItemCV shareReportMenuItem;
        /// <summary>
        /// Each popup has its own handler and selection, so the group back color and the group view
        /// color are chosen separately.
        /// </summary>
        readonly ColorPopupControlContainer colorPopup = new ColorPopupControlContainer();
        readonly ColorPopupControlContainer viewColorPopup = new ColorPopupControlContainer();
        #endregion

        #region Constructor
        public ApplicationCatalogMenu(MainForm mainForm)
        {
            if (MappingSession.Instance.IsMappingAvailable())
            {
                mappingController = MappingSession.Instance.GetMapController();
            }

            // Every item goes into this one parent, which is handed to the popup through
            // ParentBarItem only after all sections are filled.
            parentBarItem = new ParentMenuItemCV(0, null, null, null);
            // Each builder returns Items.Count after its own additions, and that count becomes a
            // separator index. With three catalog items, none added by the group builder and one
            // sort submenu, the indices are 3, 3 and 4.
            int catalogSeparator = InitializeApplicationCatalogSpecifics();
            int groupSeparator = InitializeCatalogGroupSpecifics();
            int groupViewSeparator = InitializeCatalogGroupViewSpecifics();
            // Its returned count is not recorded, so no separator index follows the last section.
            InitializeCatalogGroupViewItemSpecifics();
            parentBarItem.SeparatorIndices.AddRange(new[] { catalogSeparator, groupSeparator, groupViewSeparator });
            
            ParentBarItem = parentBarItem;
        }

        private int InitializeApplicationCatalogSpecifics()
        {
            useLargeIconsMenuItem = new MenuItemCV(0, PrivaLiaAppClient.UserPrefsController.SetAppCatalogIconSizeAction);
            parentBarItem.Items.Add(useLargeIconsMenuItem);
			changeDockPositionMenuItem = new MenuItemCV(0, PrivaLiaAppClient.UserPrefsController.ChangeAppCatalogDockingAction);
            parentBarItem.Items.Add(changeDockPositionMenuItem);
            closeAllMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseAllAction);
            parentBarItem.Items.Add(closeAllMenuItem);

            return parentBarItem.Items.Count;
        }

        private int InitializeCatalogGroupSpecifics()
        {            
            changeGroupItemColorMenuItem = new DropDownMenuItemCV(0, PrivaLiaAppClient.UserPrefsController.ChangeAppCatalogGroupColorAction);
            colorPopup.ColorUIControl.ColorSelected += OnColorSelected;
            colorPopup.SelectedColorGroup = ColorUISelectedGroup.StandardColors;
            // The drop-down item is given its popup but is not added to parentBarItem.Items, so
            // the count returned below equals the one before.
            changeGroupItemColorMenuItem.PopupControlContainer = colorPopup;

            return parentBarItem.Items.Count;
        }

        private int InitializeCatalogGroupViewSpecifics()
        {
            changeGroupViewColorMenuItem = new DropDownMenuItemCV(0, PrivaLiaAppClient.UserPrefsController.ChangeAppCatalogGroupViewColorAction);

            viewColorPopup.ColorUIControl.ColorSelected += OnViewColorSelected;
            viewColorPopup.SelectedColorGroup = ColorUISelectedGroup.StandardColors;
            changeGroupViewColorMenuItem.PopupControlContainer = viewColorPopup;
            // The sort submenu is the only item this section adds to the parent; its two children
            // come from InitializeSortMenuItems.
            var sortMenuItem = new ParentMenuItemCV(1, InitializeSortMenuItems(), null, new GenericAction("Sort"));
            parentBarItem.Items.Add(sortMenuItem);

            return parentBarItem.Items.Count;
        }

        /// <summary>
        /// Initializes the sort menu items.
        /// </summary>
        /// <returns></returns>
        private BarItem[] InitializeSortMenuItems()
        {
            sortCatalogAscMenuItem = new MenuItemCV(1, PrivaLiaAppClient.UserPrefsController.SortCatalogAscendingAction);
            sortCatalogDescMenuItem = new MenuItemCV(1, PrivaLiaAppClient.UserPrefsController.SortCatalogDescendingAction);

            // The array order is the order the two sort items take in the submenu.
            return new BarItem[] {sortCatalogAscMenuItem, sortCatalogDescMenuItem};
        }

        private int InitializeCatalogGroupViewItemSpecifics()
        {
            openBinderItemMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.OpenBinderAction);
            openBinderItemNewWindowMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.OpenBinderNewWindowAction);
            openSnapshotItemMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.LoadSnapshotAction);
            driveContextSnapshotMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.DriveContextFromSnapshotAction);
            closeBinderItemMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseBinderAction);
            closeSnapshotItemMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.CloseSnapshotAction);
            deleteSnapshotMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.DeleteSnapshotAction);
            loadNavSearchMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.OpenSearchAction);
            loadNavSearchDefaultsMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.OpenSearchDefaultsAction);
            closeNavSearchMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.CloseSearchAction);
            loadNavListMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.OpenListAction);
            closeNavListMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientDataController.CloseListAction);
            // Unlike the other items, this one is built from an array of two actions, close search
            // first and then delete search.
            deleteNavSearchMenuItem = new MenuItemCV(0, new[] { PrivaLiaAppClient.AppClientDataController.CloseSearchAction, PrivaLiaAppClient.AppClientDataController.DeleteSearchAction }, 1);
            addToFavoritesMenuItem = new MenuItemCV(0, PrivaLiaAppClient.UserPrefsController.AddToFavoritesAction);
            deleteReportMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.DeleteReportAction);
            renameReportMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.RenameReportAction);
            shareReportMenuItem = new MenuItemCV(0, PrivaLiaAppClient.AppClientBinderController.ShareReportAction);

            // The array order here is the menu order; add-to-favorites is held back so that it can
            // be appended last.
            parentBarItem.Items.AddRange(new BarItem[] { openBinderItemMenuItem, openBinderItemNewWindowMenuItem,
                openSnapshotItemMenuItem, driveContextSnapshotMenuItem, closeBinderItemMenuItem, closeSnapshotItemMenuItem,
                deleteSnapshotMenuItem, loadNavSearchMenuItem, loadNavSearchDefaultsMenuItem, closeNavSearchMenuItem, deleteNavSearchMenuItem,
                loadNavListMenuItem, closeNavListMenuItem,  
                renameReportMenuItem, shareReportMenuItem, deleteReportMenuItem});            

            // Map items are created and shown only when the constructor obtained a map controller.
            if (mappingController != null)
            {
                addMapReferenceMenuItem = new MenuItemCV(0, mappingController.OpenMapFileAction);
                newMapMenuItem = new MenuItemCV(0, mappingController.NewMapAction);
                removeMapMenuItem = new MenuItemCV(0, mappingController.RemoveMapAction);
                mapRefPropertiesMenuItem = new MenuItemCV(0, mappingController.MapRefPropertiesAction);

                parentBarItem.Items.AddRange(new BarItem[] { addMapReferenceMenuItem, newMapMenuItem, removeMapMenuItem, mapRefPropertiesMenuItem });
            }

            // Added after the optional map items, so favorites is the final entry whether or not
            // mapping is available.
            parentBarItem.Items.Add(addToFavoritesMenuItem);

            return parentBarItem.Items.Count;
        }

        public void SetApplicationCatalogGroupSpecifics(CVCatalogGroup cvCatalogGroup, bool reflectViewColor)
        {
            // A null group leaves both popups unchanged.
            if (cvCatalogGroup != null)
            {
                var colorPopup = changeGroupViewColorMenuItem.PopupControlContainer as ColorPopupControlContainer;
                if (colorPopup != null)
                {
                    // Both stored colors pass through GetClosestKnownColor before being shown. The
                    // view color goes to the view-color popup and the back color to the
                    // group-color popup.
                    colorPopup.SelectedColor = cvCatalogGroup.ViewColor.GetClosestKnownColor();
                }

                colorPopup = changeGroupItemColorMenuItem.PopupControlContainer as ColorPopupControlContainer;
                if (colorPopup != null)
                {
                    colorPopup.SelectedColor = cvCatalogGroup.BackColor.GetClosestKnownColor();
                }
            }
        }
        #endregion

        #region ColorPopup
        private void OnColorSelected(object sender, System.EventArgs e)
        {
            // The type check guards the cast; selections from any other sender are ignored.
            if (sender is ColorUIControl)
            {
                ColorUIControl control = sender as ColorUIControl;
                PrivaLiaAppClient.UserPrefsController.SetCurrentCatalogGroupBackColor(control.SelectedColor);
                // The popup closes before PerformClick, so the item's click runs after the new
                // back color has been stored.
                changeGroupItemColorMenuItem.PopupControlContainer.HidePopup(PopupCloseType.Done);

                changeGroupItemColorMenuItem.PerformClick();
            }
        }
        #endregion

        #region ViewColorPopup
        private void OnViewColorSelected(object sender, System.EventArgs e)
        {
            if (sender is ColorUIControl)
            {
                ColorUIControl control = sender as ColorUIControl;
                // Choosing Transparent stores nothing, but the popup still closes and the item is
                // still clicked.
                if (control.SelectedColor != Color.Transparent)
                {
                    PrivaLiaAppClient.UserPrefsController.SetCurrentCatalogGroupViewColor(control.SelectedColor);
                }
                changeGroupViewColorMenuItem.PopupControlContainer.HidePopup(PopupCloseType.Done);

                changeGroupViewColorMenuItem.PerformClick();
            }
        }
        #endregion
    }
}

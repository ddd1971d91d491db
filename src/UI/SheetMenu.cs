/*
 * Builds a context popup menu for the active sheet from scratch each time the menu is about to
 * open. The constructor gives the menu a root ParentMenuItemCV and hooks BeforePopup, whose
 * handler calls Init. Init empties the root, then adds three groups in order: fixed snapshot
 * actions, a Navigation submenu, and fixed binder actions. The Navigation submenu lists one
 * drive-context action for each bookmarked snapshot of the active sheet, then that sheet's
 * searches and list tables. Each group builder returns the root's running item count, and Init
 * turns these counts into separator positions, so the builders must run in that order.
 */
using System.Windows.Forms;
using System.Collections;

using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms;

using PrivaLia.AppUIWinForm;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.NavigationActions;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.DB.Core;



namespace PrivaLia.AppClient.UI
{
     /// <summary>
     /// This popup menu displays the items for the current open data structure
     /// </summary>
     public class SheetMenu : PopupMenu
     {

          /// <summary>
          /// Source of the active sheet whenever the Navigation submenu is rebuilt.
          /// </summary>
          private MainForm mainForm;
          /// <summary>
          /// Root item of this menu; every top-level entry and separator goes into it, and it is
          /// reused across rebuilds rather than recreated.
          /// </summary>
          private ParentMenuItemCV parentBarItem;
          private MenuItemCV snapshotBarItem;
          private MenuItemCV driveContextSnapshotBarItem;
          private MenuItemCV closeSnapshotBarItem;
          private MenuItemCV deleteSnapshotBarItem;
          private ParentMenuItemCV navParentBarItem;


          public SheetMenu(MainForm mainForm)
          {
               this.mainForm = mainForm;
               parentBarItem = new ParentMenuItemCV( 0, null, null, null );
               this.ParentBarItem = parentBarItem;
               // Rebuilding on every popup keeps the entries in step with the currently active
               // sheet and its bookmarks.
               base.BeforePopup +=new CancelMouseEventHandler( OnBeforePopup );
          }

          


          public void Init()
          {
               //Clear the children from last time
               parentBarItem.Items.Clear();
               // Separator positions are cleared as well, since Init appends new ones on every
               // call and the old ones would otherwise accumulate.
               parentBarItem.SeparatorIndices.Clear();
               
               //Add specifics first
               int specificsIndex = InitializeSheetSpecifics();
               int navigationIndex = InitializeNavSpecifics( mainForm );
               int binderIndex = InitializeBinderSpecifics();

               // Each Init returns the item count after its group, so the three values mark where
               // separators fall between the snapshot, navigation and binder groups.
               parentBarItem.SeparatorIndices.AddRange( new int[] { specificsIndex, navigationIndex, binderIndex } );
          }


          /// <summary>
          /// Adds four snapshot actions; as the first group on an emptied root, it returns 4, which
          /// becomes the first separator position.
          /// </summary>
          private int InitializeSheetSpecifics()
          {
               // The menu items are new on each rebuild, but they wrap the controllers' existing
               // action objects.
               snapshotBarItem = new MenuItemCV( 0, PrivaLiaAppClient.AppClientBinderController.CreateSnapshotAction );
               driveContextSnapshotBarItem = new MenuItemCV( 0, PrivaLiaAppClient.AppClientDataController.DriveContextFromSnapshotAction );
               closeSnapshotBarItem = new MenuItemCV( 0, PrivaLiaAppClient.AppClientBinderController.CloseSnapshotAction );
               deleteSnapshotBarItem = new MenuItemCV( 0, PrivaLiaAppClient.AppClientBinderController.DeleteSnapshotAction );
                              
               parentBarItem.Items.AddRange( new BarItem[] { snapshotBarItem, driveContextSnapshotBarItem, closeSnapshotBarItem, deleteSnapshotBarItem } );

               return parentBarItem.Items.Count;
          }


          private int InitializeNavSpecifics( MainForm mainForm )
          {
               // Created fresh on each call so Navigation never keeps entries from a previous
               // sheet; it is added to the root even when no sheet is active, and is then empty.
               navParentBarItem = new ParentMenuItemCV( -1, null, null, new GenericAction( "Navigation" ) );

               //Add the snapshots
               SheetBase activeSheet = mainForm.GetActiveSheet();
               if( activeSheet != null )
               {
                    // Only dictionary values that are SnapshotSetting and whose RecordId matches
                    // the active sheet's become entries, so snapshots of other records and values
                    // of other types are skipped.
                    IDictionaryEnumerator enumerator = PrivaLiaAppClient.UserBookmarks.Bookmarks.GetEnumerator();
                    SnapshotSetting currentSnapshotSetting;
                    DriveContextFromSnapshotAction action;
               
                    while( enumerator.MoveNext() )
                    {
                         if( enumerator.Value != null )
                         {
                              currentSnapshotSetting = enumerator.Value as SnapshotSetting;
                              if( (currentSnapshotSetting != null) && (currentSnapshotSetting.RecordId == activeSheet.RecordId) )
                              {
                                   // Unlike the shared action in the first group, each matching
                                   // snapshot gets its own action bound to that SnapshotSetting,
                                   // with the help handler attached.
                                   action = new DriveContextFromSnapshotAction( PrivaLiaAppClient.AppClientDataController);
                                   action.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;
                                   action.SnapshotSetting = currentSnapshotSetting;
                                   navParentBarItem.Items.Add( new MenuItemCV( -1, action) );
                              }
                         }
                    }
               
                    //Add NavItems
                    int snapshotSeparatorIndex = navParentBarItem.Items.Count;
                    // Only a Sheet exposes DBNavItemCollection; any other kind of SheetBase gets
                    // snapshot entries alone.
                    if( activeSheet is Sheet )
                    {
                         MenuItemCV menuItem = null;

                         foreach( DBNavItem navItem in ( (Sheet)activeSheet).DBNavItemCollection )
                         {
                              if( navItem is DBSearch )
                              {
                                   DBSearch search = navItem as DBSearch;
                                   OpenSearchAction openSearchAction = new OpenSearchAction( PrivaLiaAppClient.AppClientDataController, search );
                                   DataSearchAction dataSearchAction = new DataSearchAction( PrivaLiaAppClient.AppClientDataController, search );
                                   dataSearchAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;      
                                   // A search entry carries both its open action and its
                                   // data-search action in one menu item.
                                   menuItem = new MenuItemCV( -1, new BaseAction[] {openSearchAction, dataSearchAction }, 1  );
                              } 
                              else
                              {
                                   // Any nav item that is not a DBSearch is handled as a list
                                   // table.
                                   DBListTable listTable = navItem as DBListTable;
                                   OpenListAction openListAction = new OpenListAction( PrivaLiaAppClient.AppClientDataController, listTable );
                                   openListAction.UpdateHelpEvent += PrivaLiaAppClient.UpdateHelpEventHandler;      
                                   menuItem = new MenuItemCV( -1, openListAction );
                              }
                              if( menuItem != null )
                              {
                                   navParentBarItem.Items.Add( menuItem );
                              }
                         }
                         
                    }

                    // Places a single separator inside Navigation after the snapshot entries; with
                    // two matching snapshots it sits at index 2, before the first search or list.
                    navParentBarItem.SeparatorIndices.AddRange( new int[] { snapshotSeparatorIndex } );
               }
               
               parentBarItem.Items.Add( navParentBarItem );

               // After the four snapshot items this returns 5, which puts the second separator
               // right after the Navigation submenu.
               return parentBarItem.Items.Count;
          }


          /// <summary>
          /// Appends the commit, reject changes, close binder and close all actions; following the
          /// earlier five items, it returns 9.
          /// </summary>
          private int InitializeBinderSpecifics()
          {
               parentBarItem.Items.Add( new MenuItemCV( 0, PrivaLiaAppClient.AppClientDataController.CommitDataAction ) );
               parentBarItem.Items.Add( new MenuItemCV( 0, PrivaLiaAppClient.AppClientDataController.RejectChangesAction ) );
               parentBarItem.Items.Add( new MenuItemCV( 0, PrivaLiaAppClient.AppClientBinderController.CloseBinderAction ) );
               parentBarItem.Items.Add( new MenuItemCV( 0, PrivaLiaAppClient.AppClientBinderController.CloseAllAction ) );

               return parentBarItem.Items.Count;
          }


          private void OnBeforePopup( object sender, CancelMouseEventArgs e )
          {
               // Runs before the menu is shown, so the entries built here are the ones displayed.
               Init();
          }


     }
}

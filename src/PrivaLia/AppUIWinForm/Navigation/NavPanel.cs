/*
 * Docked tabbed panel built over the data controller. The navigation tab lists the controller's
 * navigation items, with open ones first. A criteria grid with search buttons appears under the
 * list when the current item is a search. Clicking, Enter, double-click and the context menu all
 * go through MakeCurrent, which wraps the item in a CVSearch or CVList and sets it on the
 * controller before any open or close action runs. The pending data and data context tabs are
 * added and removed on demand, and the pending list is refilled whenever the controller raises its
 * pending data event. DockingManager must be set before SetDocking is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.Application.Navigation;
using PrivaLia.DB.Core;
using PrivaLia.DB.SearchEngine;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.Navigation
{
	/// <summary>
	/// Docked navigation panel: the searches and lists (open ones first), and, when loaded, the
	/// pending data tab and the data context tab.
	/// </summary>
	public class NavPanel : UserControl
	{
		/// <summary>
		/// Used both as the panel's initial width and as the width passed when docking.
		/// </summary>
		private const int DockWidth = 260;

		private readonly DataController dataController;
		private readonly BinderController binderController;
		private readonly UserPrefsController userPrefsController;
		private readonly MainFormController mainFormController;
		private readonly DocumentManagementController documentManagementController;
		private readonly TabControl tabControl;
		private readonly TabPage navigationPage;
		private readonly ListBox navItemList;
		private readonly Panel searchPanel;
		private readonly DataGridView criteriaGrid;
		private readonly TabPage pendingDataPage;
		private readonly ListBox pendingDataList;
		private readonly TabPage dataContextPage;
		/// <summary>
		/// Created once in the constructor and kept while its tab is unloaded, so loading the tab
		/// again shows the same panel instance.
		/// </summary>
		private readonly DataContextPanel dataContextTab;
		/// <summary>
		/// Menu rebuilt on each opening from the selected item's actions.
		/// </summary>
		private NavMenu menu;
		private DockingManager dockingManager;

		/// <summary>
		/// Creates the panel over the controllers.
		/// </summary>
		public NavPanel(DataController dataController, BinderController binderController, UserPrefsController userPrefsController,
			MainFormController mainFormController, DocumentManagementController documentManagementController)
		{
			this.dataController = dataController;
			this.binderController = binderController;
			this.userPrefsController = userPrefsController;
			this.mainFormController = mainFormController;
			this.documentManagementController = documentManagementController;

			navItemList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			navItemList.DoubleClick += OnNavItemDoubleClick;
			navItemList.KeyDown += OnNavItemKeyDown;
			navItemList.MouseDown += OnNavItemMouseDown;
			criteriaGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
			FlowLayoutPanel searchButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			// The button handlers call the controller directly. Any exception they throw,
			// including one from a null controller, is reported through SearchButton's handler.
			searchButtons.Controls.Add(SearchButton("Search", (sender, e) => dataController.SearchData(false)));
			searchButtons.Controls.Add(SearchButton("Add Criterion", (sender, e) => dataController.AddCriterion(null, null)));
			searchButtons.Controls.Add(SearchButton("Save", (sender, e) => dataController.SaveSearch()));
			// Hidden until RefreshNavItems finds that the current navigation item is a search.
			searchPanel = new Panel { Dock = DockStyle.Bottom, Height = 180, Visible = false };
			searchPanel.Controls.Add(criteriaGrid);
			searchPanel.Controls.Add(searchButtons);
			navigationPage = new TabPage("Navigation");
			// The list is added before the bottom-docked search panel so that it fills the space
			// above that panel.
			navigationPage.Controls.Add(navItemList);
			navigationPage.Controls.Add(searchPanel);
			// The list is refilled each time the navigation page is entered, as well as when the
			// panel becomes visible and when catalogs are refreshed.
			navigationPage.Enter += (sender, e) => RefreshNavItems();

			pendingDataList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			pendingDataPage = new TabPage("Pending Data");
			pendingDataPage.Controls.Add(pendingDataList);
			pendingDataPage.Enter += (sender, e) => RefreshPendingData();

			dataContextTab = new DataContextPanel(dataController, userPrefsController, false) { Dock = DockStyle.Fill };
			dataContextPage = new TabPage("Data Context");
			dataContextPage.Controls.Add(dataContextTab);

			tabControl = new TabControl { Dock = DockStyle.Fill };
			// Only the navigation page exists at start. The pending data and data context pages
			// are added by their Load methods.
			tabControl.TabPages.Add(navigationPage);
			Controls.Add(tabControl);
			Size = new Size(DockWidth, 400);

			// With no controller the panel shows empty lists and subscribes to nothing.
			if (dataController != null)
			{
				dataController.UpdateAppCatalogUISettingsEvent += OnUpdateNavigation;
				// Refills the pending list on every pending data change, whether or not its tab is
				// loaded.
				dataController.DataEngine.UpdatePendingDataEvent += (sender, e) => RefreshPendingData();
			}
		}

		/// <summary>
		/// The panel's context menu.
		/// </summary>
		public NavMenu Menu
		{
			get { return menu; }
			set
			{
				// Unhooks the old menu first so it stops driving this panel. Assigning null also
				// removes the list's context menu.
				if (menu != null)
				{
					menu.Opening -= OnMenuOpening;
					menu.ItemClicked -= OnMenuItemClicked;
				}
				menu = value;
				if (menu != null)
				{
					menu.Opening += OnMenuOpening;
					menu.ItemClicked += OnMenuItemClicked;
				}
				navItemList.ContextMenuStrip = menu;
			}
		}

		/// <summary>
		/// The panel's caption when docked.
		/// </summary>
		public string DockLabel
		{
			get { return "Navigation"; }
		}

		/// <summary>
		/// The docking manager that docks the panel.
		/// </summary>
		public DockingManager DockingManager
		{
			get { return dockingManager; }
			set { dockingManager = value; }
		}

		/// <summary>
		/// The data context tab (shown only while loaded).
		/// </summary>
		public DataContextPanel DataContextTab
		{
			get { return dataContextTab; }
		}

		/// <summary>
		/// True while the pending data tab is loaded.
		/// </summary>
		public bool IsPendingDataTabVisible
		{
			get { return tabControl.TabPages.Contains(pendingDataPage); }
		}

		/// <summary>
		/// True while the data context tab is loaded.
		/// </summary>
		public bool IsDataContextTabVisible
		{
			get { return tabControl.TabPages.Contains(dataContextPage); }
		}

		/// <summary>
		/// Docks the panel on the right of the form (its default place).
		/// </summary>
		public void SetDocking(Form form)
		{
			// Throws when no docking manager has been assigned, so DockingManager must be set
			// first.
			if (dockingManager == null)
			{
				throw new InvalidOperationException("The navigation panel has no docking manager.");
			}
			dockingManager.DockControl(this, form, DockingStyle.Right, DockWidth);
		}

		/// <summary>
		/// Adds the pending data tab.
		/// </summary>
		public void LoadPendingDataTab()
		{
			// Adding is skipped when the page is already loaded, so repeated calls never duplicate
			// the tab. The list is refilled on every call.
			if (!IsPendingDataTabVisible)
			{
				tabControl.TabPages.Add(pendingDataPage);
			}
			RefreshPendingData();
		}

		/// <summary>
		/// Removes the pending data tab.
		/// </summary>
		public void UnloadPendingDataTab()
		{
			tabControl.TabPages.Remove(pendingDataPage);
		}

		/// <summary>
		/// Adds the data context tab.
		/// </summary>
		public void LoadDataContextTab()
		{
			if (!IsDataContextTabVisible)
			{
				tabControl.TabPages.Add(dataContextPage);
			}
		}

		/// <summary>
		/// Removes the data context tab.
		/// </summary>
		public void UnloadDataContextTab()
		{
			tabControl.TabPages.Remove(dataContextPage);
		}

		/// <summary>
		/// Brings the pending data tab forward, listing after the pending changes those the server
		/// refused (the error map may be null).
		/// </summary>
		public void ActivatePendingDataPanel(CommitErrorMap errorMap)
		{
			// Loading refills the list with the current pending changes, so the refused entries
			// below are appended after them. Any later refill clears those entries again.
			LoadPendingDataTab();
			tabControl.SelectedTab = pendingDataPage;
			if (errorMap == null || errorMap.Count == 0)
			{
				return;
			}
			pendingDataList.BeginUpdate();
			foreach (string tableName in errorMap.TableNames)
			{
				foreach (KeyValuePair<string, string> error in errorMap.GetErrors(tableName))
				{
					// Each error becomes one line. For table "Orders", key "K1" and value "V", the
					// line reads "Refused: Orders K1: V".
					pendingDataList.Items.Add(string.Format("Refused: {0} {1}: {2}", tableName, error.Key, error.Value));
				}
			}
			pendingDataList.EndUpdate();
		}

		/// <summary>
		/// The searches and lists open in the panel, for the layout to reopen them.
		/// </summary>
		public List<NavigationLayoutSetting> GetNavigationLayoutSettings(LayoutState layoutState)
		{
			// Returns an empty list when there is no controller or no item collection.
			List<NavigationLayoutSetting> settings = new List<NavigationLayoutSetting>();
			if (dataController == null || dataController.DBNavItemCollection == null)
			{
				return settings;
			}
			CVNavItem current = dataController.CurrentNavItem;
			foreach (DBNavItem navItem in dataController.DBNavItemCollection)
			{
				// Only open items are saved.
				if (!navItem.IsActive)
				{
					continue;
				}
				NavigationLayoutSetting setting = new NavigationLayoutSetting();
				setting.RecordId = navItem.AppSpecId;
				setting.Name = navItem.Name;
				// True only for the item whose reference is the same one the current navigation
				// item wraps.
				setting.LastActive = current != null && current.DBNavItem == navItem;
				settings.Add(setting);
			}
			return settings;
		}

		/// <summary>
		/// Shows the current searches and lists when the panel appears.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				RefreshNavItems();
			}
		}

		private void OnUpdateNavigation(object sender, UISettingsEventArgs e)
		{
			// Other hints are ignored.
			if (e.Hint == UISettingsEventArgs.UISettingsHint.UserRefreshedNavCatalogs)
			{
				RefreshNavItems();
			}
		}

		/// <summary>
		/// Two passes list open items first and then closed ones, each group in collection order.
		/// For example, the collection [A closed, B open, C closed] lists as "B (open)", A, C.
		/// Entries are new objects on every refresh, so the earlier selection is restored by
		/// matching the wrapped navigation item rather than the entry.
		/// </summary>
		private void RefreshNavItems()
		{
			object selected = navItemList.SelectedItem;
			navItemList.BeginUpdate();
			navItemList.Items.Clear();
			if (dataController != null && dataController.DBNavItemCollection != null)
			{
				foreach (DBNavItem navItem in dataController.DBNavItemCollection)
				{
					if (navItem.IsActive)
					{
						navItemList.Items.Add(new NavListEntry(navItem));
					}
				}
				foreach (DBNavItem navItem in dataController.DBNavItemCollection)
				{
					if (!navItem.IsActive)
					{
						navItemList.Items.Add(new NavListEntry(navItem));
					}
				}
			}
			navItemList.EndUpdate();
			CVSearch search = dataController == null ? null : dataController.CurrentNavItem as CVSearch;
			searchPanel.Visible = search != null;
			// The BindingList wraps the search's own criteria list, so edits made in the grid
			// change that list directly.
			criteriaGrid.DataSource = search == null ? null : new BindingList<SearchCriterion>(search.DBSearch.Criteria);
			if (selected != null)
			{
				foreach (NavListEntry entry in navItemList.Items)
				{
					if (entry.NavItem == ((NavListEntry)selected).NavItem)
					{
						navItemList.SelectedItem = entry;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Wraps a button click so that an exception from the action is reported instead of
		/// escaping the handler.
		/// </summary>
		private static Button SearchButton(string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			// A refused search or save is reported as a failing action is, and the client goes on.
			button.Click += (sender, e) =>
			{
				try
				{
					click(sender, e);
				}
				catch (Exception ex)
				{
					Instrumentation.AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(ex);
				}
			};
			return button;
		}

		/// <summary>
		/// Refills from the controller and shows each item's ToString. This also drops any refused
		/// lines that ActivatePendingDataPanel added.
		/// </summary>
		private void RefreshPendingData()
		{
			pendingDataList.BeginUpdate();
			pendingDataList.Items.Clear();
			if (dataController != null && dataController.PendingDataList != null)
			{
				foreach (object pending in dataController.PendingDataList)
				{
					pendingDataList.Items.Add(pending);
				}
			}
			pendingDataList.EndUpdate();
		}

		/// <summary>
		/// Any mouse button, right included, selects the item under the pointer and makes it
		/// current, so the context menu that opens afterwards acts on that item. A click on empty
		/// space matches no index and changes nothing.
		/// </summary>
		private void OnNavItemMouseDown(object sender, MouseEventArgs e)
		{
			int index = navItemList.IndexFromPoint(e.Location);
			if (index >= 0)
			{
				navItemList.SelectedIndex = index;
				MakeCurrent(((NavListEntry)navItemList.Items[index]).NavItem);
			}
		}

		private void OnNavItemKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				OpenSelected();
				// Marked handled so the Return key is not processed any further.
				e.Handled = true;
			}
		}

		private void OnNavItemDoubleClick(object sender, System.EventArgs e)
		{
			OpenSelected();
		}

		/// <summary>
		/// Makes the selected item current and then runs the matching open action. The list is
		/// refreshed afterwards so the "(open)" marks and the criteria panel follow the new state.
		/// </summary>
		private void OpenSelected()
		{
			NavListEntry entry = navItemList.SelectedItem as NavListEntry;
			if (entry == null)
			{
				return;
			}
			MakeCurrent(entry.NavItem);
			if (entry.NavItem is DBSearch)
			{
				dataController.OpenSearchAction.Invoke();
			}
			else if (entry.NavItem is DBListTable)
			{
				dataController.OpenListAction.Invoke();
			}
			RefreshNavItems();
		}

		/// <summary>
		/// Builds a new wrapper on every call and sets both the type-specific current item and
		/// CurrentApplicationItem. Items that are neither a search nor a list leave the controller
		/// unchanged.
		/// </summary>
		private void MakeCurrent(DBNavItem navItem)
		{
			if (navItem is DBSearch)
			{
				CVSearch search = new CVSearch((DBSearch)navItem);
				dataController.CurrentSearch = search;
				dataController.CurrentApplicationItem = search;
			}
			else if (navItem is DBListTable)
			{
				CVList list = new CVList((DBListTable)navItem);
				dataController.CurrentList = list;
				dataController.CurrentApplicationItem = list;
			}
		}

		/// <summary>
		/// The menu is rebuilt on every opening. It is cancelled when nothing is selected or there
		/// is no controller.
		/// </summary>
		private void OnMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menu.Items.Clear();
			NavListEntry entry = navItemList.SelectedItem as NavListEntry;
			if (entry == null || dataController == null)
			{
				e.Cancel = true;
				return;
			}
			// The item is made current before the actions are added so that each action's state
			// reflects this item.
			MakeCurrent(entry.NavItem);
			if (entry.NavItem is DBSearch)
			{
				menu.Items.Add(new ToolStripMenuItemCV(dataController.OpenSearchAction));
				menu.Items.Add(new ToolStripMenuItemCV(dataController.OpenSearchDefaultsAction));
				menu.Items.Add(new ToolStripMenuItemCV(dataController.CloseSearchAction));
			}
			else if (entry.NavItem is DBListTable)
			{
				menu.Items.Add(new ToolStripMenuItemCV(dataController.OpenListAction));
				menu.Items.Add(new ToolStripMenuItemCV(dataController.CloseListAction));
			}
			// The cast holds because only ToolStripMenuItemCV items are added above.
			foreach (ToolStripItem item in menu.Items)
			{
				((ToolStripMenuItemCV)item).DetermineState();
			}
		}

		private void OnMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The refresh is posted rather than run now, so it happens after the click has been
			// handled and shows the state the item's action leaves.
			BeginInvoke((MethodInvoker)RefreshNavItems);
		}

		/// <summary>
		/// A navigation item as listed: its name, marked when open.
		/// </summary>
		private sealed class NavListEntry
		{
			private readonly DBNavItem navItem;

			public NavListEntry(DBNavItem navItem)
			{
				this.navItem = navItem;
			}

			public DBNavItem NavItem
			{
				get { return navItem; }
			}

			/// <summary>
			/// The list box displays this text, with " (open)" appended for active items.
			/// </summary>
			public override string ToString()
			{
				return navItem.IsActive ? navItem.Name + " (open)" : navItem.Name;
			}
		}
	}
}

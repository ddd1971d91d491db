// Stand-in for Syncfusion.Windows.Forms.Tools.TabbedGroupedMDIManager, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Shows the MDI children of a container form as tabs. Each <see cref="TabbedGroup"/> gets a
	/// tab strip (<see cref="TabHost"/> holding an <see cref="MDITabPanel"/>) in a band docked at
	/// the top of the container's MDI area; groups made with "New Horizontal Tab Group" are
	/// stacked, groups made with "New Vertical Tab Group" sit side by side. The children are
	/// kept maximized; choosing a tab activates its form, activating a form selects its tab, and
	/// a closed form loses its tab (an emptied group goes away). Right-clicking a tab shows
	/// <see cref="ContextMenuItem"/> plus the tab group commands.
	/// </summary>
	public class TabbedGroupedMDIManager : System.ComponentModel.Component
	{
		private readonly TabbedGroupCollection tabbedGroups;
		private readonly BarItem closeItem = new BarItem();
		private ParentBarItem contextMenuItem = new ParentBarItem();
		private Form mdiParent;
		private MdiClient mdiClient;
		private TabHostsPanel hostsPanel;
		private Type tabStyle;
		private bool closeButtonVisible = true;
		private Color closeButtonColor = SystemColors.ControlText;
		private Orientation groupOrientation = Orientation.Horizontal;
		private int layoutSuspendCount;
		private bool syncingSelection;
		private MDITabPanel contextMenuPanel;
		private PopupMenu tabContextMenu;

		/// <summary>
		/// Creates a manager that is not yet attached to a container.
		/// </summary>
		public TabbedGroupedMDIManager()
		{
			tabbedGroups = new TabbedGroupCollection(this);
			closeItem.Text = "&Close";
			closeItem.Click += OnCloseItemClick;
			contextMenuItem.Items.Add(closeItem);
		}

		#region Properties

		/// <summary>
		/// The tab groups.
		/// </summary>
		public TabbedGroupCollection TabbedGroups
		{
			get { return tabbedGroups; }
		}

		/// <summary>
		/// The tab strips of the groups, in group order (only while attached).
		/// </summary>
		public TabHost[] TabGroupHosts
		{
			get
			{
				List<TabHost> hosts = new List<TabHost>();
				foreach (TabbedGroup group in tabbedGroups)
				{
					if (group.Host != null)
					{
						hosts.Add(group.Host);
					}
				}
				return hosts.ToArray();
			}
		}

		/// <summary>
		/// The MDI container the manager is attached to, or null.
		/// </summary>
		public Form MdiParent
		{
			get { return mdiParent; }
		}

		/// <summary>
		/// The items shown when a tab is right-clicked (the group commands are added after them).
		/// By default it holds <see cref="CloseItem"/>.
		/// </summary>
		public ParentBarItem ContextMenuItem
		{
			get { return contextMenuItem; }
			set { contextMenuItem = value ?? new ParentBarItem(); }
		}

		/// <summary>
		/// The "Close" item of the default tab context menu; it closes the right-clicked form.
		/// </summary>
		public BarItem CloseItem
		{
			get { return closeItem; }
		}

		/// <summary>
		/// Whether the tab context menu offers to make new tab groups and move tabs between them.
		/// </summary>
		public bool AllowTabGroupCustomizing { get; set; }

		/// <summary>
		/// The renderer type that draws the tabs (for example OneNoteStyleFlatTabsRenderer);
		/// null lets the system draw them.
		/// </summary>
		public Type TabStyle
		{
			get { return tabStyle; }
			set
			{
				tabStyle = value;
				foreach (TabHost host in TabGroupHosts)
				{
					host.MDITabPanel.TabStyle = value;
				}
			}
		}

		/// <summary>
		/// Whether each tab strip shows a button that closes its selected form.
		/// </summary>
		public bool CloseButtonVisible
		{
			get { return closeButtonVisible; }
			set
			{
				closeButtonVisible = value;
				foreach (TabHost host in TabGroupHosts)
				{
					host.CloseButtonVisible = value;
				}
			}
		}

		/// <summary>
		/// Color of the close button's cross.
		/// </summary>
		public Color CloseButtonColor
		{
			get { return closeButtonColor; }
			set
			{
				closeButtonColor = value;
				foreach (TabHost host in TabGroupHosts)
				{
					host.CloseButtonColor = value;
				}
			}
		}

		#endregion

		#region Attaching

		/// <summary>
		/// Starts showing the MDI children of a container as tabs. Children already open that are in
		/// no group go to the first group.
		/// </summary>
		public void AttachToMdiContainer(Form mdiContainer)
		{
			if (mdiContainer == null)
			{
				throw new ArgumentNullException("mdiContainer");
			}
			if (!mdiContainer.IsMdiContainer)
			{
				throw new ArgumentException("The form is not an MDI container.", "mdiContainer");
			}
			if (mdiParent == mdiContainer)
			{
				return;
			}
			if (mdiParent != null)
			{
				DetachFromMdiContainer(mdiParent, false);
			}
			mdiParent = mdiContainer;
			foreach (Control control in mdiContainer.Controls)
			{
				if (control is MdiClient)
				{
					mdiClient = (MdiClient) control;
				}
			}

			hostsPanel = new TabHostsPanel(this);
			hostsPanel.Dock = DockStyle.Top;
			mdiContainer.Controls.Add(hostsPanel);
			mdiContainer.Controls.SetChildIndex(hostsPanel, 0);
			mdiContainer.MdiChildActivate += OnMdiChildActivate;
			mdiContainer.ControlAdded += OnContainerControlAdded;
			if (mdiClient != null)
			{
				mdiClient.ControlAdded += OnMdiClientControlAdded;
			}

			foreach (TabbedGroup group in tabbedGroups)
			{
				CreateHost(group);
				foreach (Form form in group.MdiChildren)
				{
					OnFormAdded(group, form);
				}
			}
			foreach (Form child in mdiContainer.MdiChildren)
			{
				AdoptChild(child);
			}
			UpdateHostsLayout();
		}

		/// <summary>
		/// Stops showing tabs in a container. With restoreMdiChildren the children are set back to
		/// the normal window state; they stay MDI children of the container either way.
		/// </summary>
		public void DetachFromMdiContainer(Form mdiContainer, bool restoreMdiChildren)
		{
			if (mdiContainer == null || mdiContainer != mdiParent)
			{
				return;
			}
			mdiContainer.MdiChildActivate -= OnMdiChildActivate;
			mdiContainer.ControlAdded -= OnContainerControlAdded;
			if (mdiClient != null)
			{
				mdiClient.ControlAdded -= OnMdiClientControlAdded;
			}
			foreach (TabbedGroup group in tabbedGroups)
			{
				foreach (Form form in group.MdiChildren)
				{
					UnhookForm(form);
					if (restoreMdiChildren && !form.IsDisposed)
					{
						form.WindowState = FormWindowState.Normal;
					}
				}
				DestroyHost(group);
			}
			if (hostsPanel != null)
			{
				if (!mdiContainer.IsDisposed)
				{
					mdiContainer.Controls.Remove(hostsPanel);
				}
				hostsPanel.Dispose();
				hostsPanel = null;
			}
			mdiClient = null;
			mdiParent = null;
		}

		#endregion

		#region Layout and groups

		/// <summary>
		/// Holds back re-laying out the tab strips (and the container) until ResumeLayout.
		/// </summary>
		public void SuspendLayout()
		{
			layoutSuspendCount++;
			if (mdiParent != null)
			{
				mdiParent.SuspendLayout();
			}
		}

		/// <summary>
		/// Ends a SuspendLayout and lays out the tab strips again.
		/// </summary>
		public void ResumeLayout()
		{
			if (layoutSuspendCount == 0)
			{
				return;
			}
			layoutSuspendCount--;
			if (mdiParent != null)
			{
				mdiParent.ResumeLayout(true);
			}
			if (layoutSuspendCount == 0)
			{
				UpdateHostsLayout();
			}
		}

		/// <summary>
		/// The group holding a form, or null.
		/// </summary>
		public TabbedGroup GetGroupOfForm(Form form)
		{
			foreach (TabbedGroup group in tabbedGroups)
			{
				if (group.Contains(form))
				{
					return group;
				}
			}
			return null;
		}

		/// <summary>
		/// The tab strip of the group holding a form, or null.
		/// </summary>
		public TabHost GetTabHostFromForm(Form form)
		{
			TabbedGroup group = GetGroupOfForm(form);
			return group != null ? group.Host : null;
		}

		/// <summary>
		/// The tab strip holding a tab panel, or null.
		/// </summary>
		public TabHost GetTabHostFromTab(MDITabPanel tabPanel)
		{
			foreach (TabHost host in TabGroupHosts)
			{
				if (host.MDITabPanel == tabPanel)
				{
					return host;
				}
			}
			return null;
		}

		/// <summary>
		/// Brings a tab group forward: its selected form is activated and shown maximized over
		/// the MDI area.
		/// </summary>
		public void MaximizeTabGroup(TabHost tabHost)
		{
			if (tabHost == null || tabHost.MDITabPanel.SelectedTab == null)
			{
				return;
			}
			Form form = tabHost.MDITabPanel.SelectedTab.Tag as Form;
			if (form != null && !form.IsDisposed)
			{
				ShowMaximized(form);
				form.Activate();
			}
		}

		/// <summary>
		/// Whether the "New Horizontal Tab Group" command may split off a tab of a panel: tab
		/// group customizing must be allowed and the groups must not already sit side by side.
		/// </summary>
		protected virtual bool CanCreateNewHorizontalGroup(MDITabPanel tabPanel)
		{
			return AllowTabGroupCustomizing && tabPanel != null && tabPanel.TabPages.Count > 0
				&& (tabbedGroups.Count < 2 || groupOrientation == Orientation.Horizontal);
		}

		/// <summary>
		/// Whether the "New Vertical Tab Group" command may split off a tab of a panel: tab group
		/// customizing must be allowed and the groups must not already be stacked.
		/// </summary>
		protected virtual bool CanCreateNewVerticalGroup(MDITabPanel tabPanel)
		{
			return AllowTabGroupCustomizing && tabPanel != null && tabPanel.TabPages.Count > 0
				&& (tabbedGroups.Count < 2 || groupOrientation == Orientation.Vertical);
		}

		/// <summary>
		/// Makes the tab panel of a new tab group.
		/// </summary>
		protected virtual MDITabPanel CreateMDITabPanel()
		{
			return new MDITabPanel(this);
		}

		internal void OnGroupAdded(TabbedGroup group)
		{
			group.Manager = this;
			if (mdiParent == null)
			{
				return;
			}
			CreateHost(group);
			foreach (Form form in group.MdiChildren)
			{
				OnFormAdded(group, form);
			}
			UpdateHostsLayout();
		}

		internal void OnGroupRemoved(TabbedGroup group)
		{
			foreach (Form form in group.MdiChildren)
			{
				UnhookForm(form);
			}
			DestroyHost(group);
			group.Manager = null;
			UpdateHostsLayout();
		}

		private void CreateHost(TabbedGroup group)
		{
			if (group.Host != null || hostsPanel == null)
			{
				return;
			}
			MDITabPanel panel = CreateMDITabPanel();
			panel.TabStyle = tabStyle;
			panel.SelectedIndexChanged += OnPanelSelectedIndexChanged;
			TabHost host = new TabHost(panel, group);
			host.CloseButtonVisible = closeButtonVisible;
			host.CloseButtonColor = closeButtonColor;
			group.Host = host;
			hostsPanel.Controls.Add(host);
		}

		private void DestroyHost(TabbedGroup group)
		{
			TabHost host = group.Host;
			if (host == null)
			{
				return;
			}
			group.Host = null;
			host.MDITabPanel.SelectedIndexChanged -= OnPanelSelectedIndexChanged;
			if (hostsPanel != null)
			{
				hostsPanel.Controls.Remove(host);
			}
			host.Dispose();
		}

		private void UpdateHostsLayout()
		{
			if (hostsPanel != null && layoutSuspendCount == 0)
			{
				hostsPanel.LayoutHosts(groupOrientation);
			}
		}

		#endregion

		#region Forms

		internal void OnFormAdded(TabbedGroup group, Form form)
		{
			if (mdiParent == null)
			{
				return;
			}
			if (group.Host == null)
			{
				CreateHost(group);
				UpdateHostsLayout();
			}
			MDITabPanel panel = group.Host.MDITabPanel;
			if (FindPage(panel, form) == null)
			{
				TabPageAdv page = new TabPageAdv();
				page.Text = form.Text;
				page.Tag = form;
				syncingSelection = true;
				try
				{
					panel.TabPages.Add(page);
				}
				finally
				{
					syncingSelection = false;
				}
			}
			form.TextChanged -= OnFormTextChanged;
			form.TextChanged += OnFormTextChanged;
			form.FormClosed -= OnFormClosed;
			form.FormClosed += OnFormClosed;
			if (form.MdiParent != mdiParent)
			{
				form.MdiParent = mdiParent;
			}
			ShowMaximized(form);
			form.Activate();
			SelectTabOf(form);
		}

		internal void OnFormRemoved(TabbedGroup group, Form form)
		{
			UnhookForm(form);
			if (group.Host != null)
			{
				TabPage page = FindPage(group.Host.MDITabPanel, form);
				if (page != null)
				{
					group.Host.MDITabPanel.TabPages.Remove(page);
					page.Dispose();
				}
			}
		}

		private void UnhookForm(Form form)
		{
			form.TextChanged -= OnFormTextChanged;
			form.FormClosed -= OnFormClosed;
		}

		private static void ShowMaximized(Form form)
		{
			if (form.WindowState != FormWindowState.Maximized)
			{
				form.WindowState = FormWindowState.Maximized;
			}
			if (!form.Visible)
			{
				form.Show();
			}
		}

		/// <summary>
		/// An MDI child opened without a group joins the first group (made if needed).
		/// </summary>
		private void AdoptChild(Form child)
		{
			if (child == null || GetGroupOfForm(child) != null)
			{
				return;
			}
			if (tabbedGroups.Count == 0)
			{
				tabbedGroups.Add(new TabbedGroup("TabbedGroup0"));
			}
			tabbedGroups[0].AddForm(child);
		}

		private static TabPage FindPage(MDITabPanel panel, Form form)
		{
			foreach (TabPage page in panel.TabPages)
			{
				if (page.Tag == form)
				{
					return page;
				}
			}
			return null;
		}

		private void SelectTabOf(Form form)
		{
			TabbedGroup group = GetGroupOfForm(form);
			if (group == null || group.Host == null)
			{
				return;
			}
			MDITabPanel panel = group.Host.MDITabPanel;
			TabPage page = FindPage(panel, form);
			if (page != null && panel.SelectedTab != page)
			{
				syncingSelection = true;
				try
				{
					panel.SelectedTab = page;
				}
				finally
				{
					syncingSelection = false;
				}
			}
			if (hostsPanel != null)
			{
				hostsPanel.SetActiveHost(group.Host);
			}
		}

		private void OnMdiChildActivate(object sender, EventArgs e)
		{
			Form active = mdiParent != null ? mdiParent.ActiveMdiChild : null;
			if (active == null)
			{
				return;
			}
			if (GetGroupOfForm(active) == null)
			{
				AdoptChild(active);
			}
			if (active.WindowState != FormWindowState.Maximized)
			{
				active.WindowState = FormWindowState.Maximized;
			}
			SelectTabOf(active);
		}

		private void OnPanelSelectedIndexChanged(object sender, EventArgs e)
		{
			if (syncingSelection)
			{
				return;
			}
			MDITabPanel panel = (MDITabPanel) sender;
			Form form = panel.SelectedTab != null ? panel.SelectedTab.Tag as Form : null;
			if (form != null && !form.IsDisposed)
			{
				ShowMaximized(form);
				form.Activate();
				if (hostsPanel != null)
				{
					hostsPanel.SetActiveHost(GetTabHostFromTab(panel));
				}
			}
		}

		private void OnFormTextChanged(object sender, EventArgs e)
		{
			Form form = (Form) sender;
			TabbedGroup group = GetGroupOfForm(form);
			if (group != null && group.Host != null)
			{
				TabPage page = FindPage(group.Host.MDITabPanel, form);
				if (page != null)
				{
					page.Text = form.Text;
				}
			}
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = (Form) sender;
			TabbedGroup group = GetGroupOfForm(form);
			if (group == null)
			{
				return;
			}
			group.RemoveForm(form);
			if (group.MdiChildren.Length == 0)
			{
				tabbedGroups.Remove(group);
			}
		}

		private void OnMdiClientControlAdded(object sender, ControlEventArgs e)
		{
			Form child = e.Control as Form;
			if (child != null && GetGroupOfForm(child) == null)
			{
				// the form is being parented now; it joins a group once it is a full MDI child
				child.Load += OnAdoptedChildLoad;
				if (child.Visible)
				{
					AdoptChild(child);
				}
			}
		}

		private void OnAdoptedChildLoad(object sender, EventArgs e)
		{
			Form child = (Form) sender;
			child.Load -= OnAdoptedChildLoad;
			if (mdiParent != null && child.MdiParent == mdiParent)
			{
				AdoptChild(child);
			}
		}

		/// <summary>
		/// Keeps the tab strips innermost, right above the MDI area, when the container gets
		/// other docked controls.
		/// </summary>
		private void OnContainerControlAdded(object sender, ControlEventArgs e)
		{
			if (hostsPanel != null && e.Control != hostsPanel && mdiParent.Controls.Contains(hostsPanel))
			{
				mdiParent.Controls.SetChildIndex(hostsPanel, 0);
			}
		}

		#endregion

		#region Tab context menu

		/// <summary>
		/// Shows the tab context menu for the selected tab of a panel.
		/// </summary>
		internal void ShowTabContextMenu(MDITabPanel panel, Point point)
		{
			contextMenuPanel = panel;
			ParentBarItem menu = new ParentBarItem();
			menu.Items.AddRange(contextMenuItem.Items);
			menu.SeparatorIndices.AddRange(contextMenuItem.SeparatorIndices);

			if (AllowTabGroupCustomizing)
			{
				int groupIndex = tabbedGroups.IndexOf(GetHostGroup(panel));
				menu.SeparatorIndices.Add(menu.Items.Count);
				menu.Items.Add(CreateCommand("New Hori&zontal Tab Group", CanCreateNewHorizontalGroup(panel), delegate { MoveToNewGroup(panel, Orientation.Horizontal); }));
				menu.Items.Add(CreateCommand("New &Vertical Tab Group", CanCreateNewVerticalGroup(panel), delegate { MoveToNewGroup(panel, Orientation.Vertical); }));
				if (groupIndex >= 0 && groupIndex + 1 < tabbedGroups.Count)
				{
					menu.Items.Add(CreateCommand("Move to Ne&xt Tab Group", true, delegate { MoveToGroup(panel, groupIndex + 1); }));
				}
				if (groupIndex > 0)
				{
					menu.Items.Add(CreateCommand("Move to &Previous Tab Group", true, delegate { MoveToGroup(panel, groupIndex - 1); }));
				}
			}

			if (tabContextMenu == null)
			{
				tabContextMenu = new PopupMenu();
			}
			tabContextMenu.ParentBarItem = menu;
			tabContextMenu.Show(panel, point);
		}

		private static BarItem CreateCommand(string text, bool enabled, EventHandler click)
		{
			BarItem item = new BarItem();
			item.Text = text;
			item.Enabled = enabled;
			item.Click += click;
			return item;
		}

		private TabbedGroup GetHostGroup(MDITabPanel panel)
		{
			TabHost host = GetTabHostFromTab(panel);
			return host != null ? host.Group : null;
		}

		private void MoveToNewGroup(MDITabPanel panel, Orientation orientation)
		{
			Form form = panel.SelectedTab != null ? panel.SelectedTab.Tag as Form : null;
			if (form == null)
			{
				return;
			}
			if (tabbedGroups.Count < 2)
			{
				groupOrientation = orientation;
			}
			TabbedGroup group = new TabbedGroup("TabbedGroup" + tabbedGroups.Count);
			tabbedGroups.Add(group);
			group.AddForm(form);
			RemoveEmptyGroups();
			UpdateHostsLayout();
		}

		private void MoveToGroup(MDITabPanel panel, int groupIndex)
		{
			Form form = panel.SelectedTab != null ? panel.SelectedTab.Tag as Form : null;
			if (form == null || groupIndex < 0 || groupIndex >= tabbedGroups.Count)
			{
				return;
			}
			tabbedGroups[groupIndex].AddForm(form);
			RemoveEmptyGroups();
			UpdateHostsLayout();
		}

		private void RemoveEmptyGroups()
		{
			for (int i = tabbedGroups.Count - 1; i >= 0; i--)
			{
				if (tabbedGroups[i].MdiChildren.Length == 0)
				{
					tabbedGroups.RemoveAt(i);
				}
			}
		}

		private void OnCloseItemClick(object sender, EventArgs e)
		{
			MDITabPanel panel = contextMenuPanel;
			Form form = panel != null && panel.SelectedTab != null ? panel.SelectedTab.Tag as Form : null;
			if (form == null && mdiParent != null)
			{
				form = mdiParent.ActiveMdiChild;
			}
			if (form != null)
			{
				form.Close();
			}
		}

		#endregion

		/// <summary>
		/// Detaches from the container and releases the tab strips.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (mdiParent != null)
				{
					DetachFromMdiContainer(mdiParent, false);
				}
				if (tabContextMenu != null)
				{
					tabContextMenu.Dispose();
					tabContextMenu = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// True for the band of tab strips a manager docks in its container.
		/// </summary>
		internal static bool IsTabStripBand(Control control)
		{
			return control is TabHostsPanel;
		}

		/// <summary>
		/// The band docked at the top of the MDI area that holds the tab strips: stacked rows for
		/// horizontal groups, side by side for vertical groups. The active group's strip is
		/// marked with a colored line.
		/// </summary>
		private sealed class TabHostsPanel : Panel
		{
			private readonly TabbedGroupedMDIManager manager;
			private TabHost activeHost;

			public TabHostsPanel(TabbedGroupedMDIManager manager)
			{
				this.manager = manager;
			}

			public void SetActiveHost(TabHost host)
			{
				if (activeHost != host)
				{
					activeHost = host;
					Invalidate();
				}
			}

			public void LayoutHosts(Orientation orientation)
			{
				List<TabHost> hosts = new List<TabHost>(manager.TabGroupHosts);
				Visible = hosts.Count > 0;
				if (hosts.Count == 0)
				{
					return;
				}
				int stripHeight = 0;
				foreach (TabHost host in hosts)
				{
					stripHeight = Math.Max(stripHeight, host.MDITabPanel.StripHeight);
				}
				int width = ClientSize.Width;
				if (orientation == Orientation.Vertical && hosts.Count > 1)
				{
					Height = stripHeight + 2;
					int each = width / hosts.Count;
					for (int i = 0; i < hosts.Count; i++)
					{
						int w = i == hosts.Count - 1 ? width - each * i : each - 2;
						hosts[i].SetBounds(each * i, 2, Math.Max(0, w), stripHeight);
					}
				}
				else
				{
					Height = hosts.Count * (stripHeight + 2);
					for (int i = 0; i < hosts.Count; i++)
					{
						hosts[i].SetBounds(0, i * (stripHeight + 2) + 2, width, stripHeight);
					}
				}
				Invalidate();
			}

			protected override void OnResize(EventArgs eventargs)
			{
				base.OnResize(eventargs);
				manager.UpdateHostsLayout();
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				if (activeHost != null && activeHost.Parent == this && manager.TabGroupHosts.Length > 1)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, activeHost.Left, activeHost.Top - 2, activeHost.Width, 2);
				}
			}
		}
	}
}

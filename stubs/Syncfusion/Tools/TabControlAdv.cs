// Stand-in for Syncfusion.Windows.Forms.Tools.TabControlAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tab control that announces a coming change of tab (<see cref="SelectedIndexChanging"/>,
	/// cancelable), can draw a border, and can hide single tabs (TabPageAdv.TabVisible) while
	/// keeping their place in the order.
	/// </summary>
	public class TabControlAdv : System.Windows.Forms.TabControl, ISupportInitialize
	{
		private const int WS_BORDER = 0x00800000;
		private const int WS_EX_CLIENTEDGE = 0x00000200;

		private readonly List<TabPage> allPages = new List<TabPage>();
		private readonly Dictionary<TabPageAdv, bool> pendingVisibility = new Dictionary<TabPageAdv, bool>();
		private BorderStyle borderStyle = BorderStyle.None;
		private OneNoteStyleFlatTabsRenderer renderer;
		private Type tabStyle;
		private bool inSelecting;
		private bool changingVisibility;
		private bool suppressSelectionEvents;
		private bool selectionAnnounced;

		/// <summary>
		/// Raised before another tab is selected; set Cancel to keep the current one.
		/// </summary>
		public event SelectedIndexChangingEventHandler SelectedIndexChanging;

		/// <summary>
		/// Creates an empty tab control.
		/// </summary>
		public TabControlAdv()
		{
		}

		/// <summary>
		/// The border around the control.
		/// </summary>
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				if (borderStyle != value)
				{
					borderStyle = value;
					if (IsHandleCreated)
					{
						RecreateHandle();
					}
				}
			}
		}

		/// <summary>
		/// The renderer type that draws the tabs; null lets the system draw them.
		/// </summary>
		internal Type TabStyle
		{
			get { return tabStyle; }
			set
			{
				tabStyle = value;
				renderer = value == typeof(OneNoteStyleFlatTabsRenderer) ? new OneNoteStyleFlatTabsRenderer() : null;
				DrawMode = renderer != null ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
				Invalidate();
			}
		}

		/// <summary>
		/// Adds the window border for the chosen BorderStyle.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				switch (borderStyle)
				{
					case BorderStyle.FixedSingle:
						cp.Style |= WS_BORDER;
						break;
					case BorderStyle.Fixed3D:
						cp.ExStyle |= WS_EX_CLIENTEDGE;
						break;
				}
				return cp;
			}
		}

		/// <summary>
		/// Starts a batch of changes.
		/// </summary>
		public void BeginInit()
		{
			SuspendLayout();
		}

		/// <summary>
		/// Ends a batch of changes and lays out.
		/// </summary>
		public void EndInit()
		{
			ResumeLayout(true);
		}

		/// <summary>
		/// Raises SelectedIndexChanging before the base Selecting event.
		/// </summary>
		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			if (changingVisibility)
			{
				base.OnSelecting(e);
				return;
			}
			inSelecting = true;
			try
			{
				SelectedIndexChangingEventArgs args = new SelectedIndexChangingEventArgs(e.TabPageIndex);
				if (SelectedIndexChanging != null && e.TabPageIndex >= 0)
				{
					SelectedIndexChanging(this, args);
				}
				e.Cancel = args.Cancel;
				base.OnSelecting(e);
			}
			finally
			{
				inSelecting = false;
			}
			if (e.Cancel)
			{
				ApplyPendingVisibility();
			}
		}

		/// <summary>
		/// Raises SelectedIndexChanged, then applies tab hiding asked for while the selection moved.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (suppressSelectionEvents)
			{
				return;
			}
			selectionAnnounced = true;
			base.OnSelectedIndexChanged(e);
			ApplyPendingVisibility();
		}

		/// <summary>
		/// Announces the tab selected before the control was first shown (WinForms raises no
		/// SelectedIndexChanged without a handle).
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (!selectionAnnounced && SelectedIndex >= 0)
			{
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Remembers the place of a tab added by the caller.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			TabPage page = e.Control as TabPage;
			if (page == null || changingVisibility || allPages.Contains(page))
			{
				return;
			}
			int index = TabPages.IndexOf(page);
			TabPage next = index >= 0 && index + 1 < TabPages.Count ? TabPages[index + 1] : null;
			int position = next != null ? allPages.IndexOf(next) : -1;
			if (position < 0)
			{
				allPages.Add(page);
			}
			else
			{
				allPages.Insert(position, page);
			}
		}

		/// <summary>
		/// Forgets a tab removed by the caller.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			TabPage page = e.Control as TabPage;
			if (page != null && !changingVisibility)
			{
				allPages.Remove(page);
			}
		}

		/// <summary>
		/// Draws a tab with the renderer chosen by the tab style.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (renderer != null && e.Index >= 0 && e.Index < TabPages.Count)
			{
				renderer.DrawTab(e.Graphics, e.Bounds, TabPages[e.Index].Text, Font, e.Index == SelectedIndex, allPages.IndexOf(TabPages[e.Index]));
				return;
			}
			base.OnDrawItem(e);
		}

		/// <summary>
		/// Shows or hides a tab. While the selection is moving the change waits until it has moved.
		/// </summary>
		internal void SetTabVisible(TabPageAdv page, bool visible)
		{
			if (inSelecting)
			{
				pendingVisibility[page] = visible;
				return;
			}
			TabPage selected = SelectedTab;
			changingVisibility = true;
			suppressSelectionEvents = true;
			try
			{
				if (visible && !TabPages.Contains(page) && allPages.Contains(page))
				{
					int index = 0;
					foreach (TabPage other in allPages)
					{
						if (other == page)
						{
							break;
						}
						if (TabPages.Contains(other))
						{
							index++;
						}
					}
					TabPages.Insert(index, page);
				}
				else if (!visible && TabPages.Contains(page))
				{
					TabPages.Remove(page);
				}
				if (selected != null && selected != page && TabPages.Contains(selected) && SelectedTab != selected)
				{
					SelectedTab = selected;
				}
			}
			finally
			{
				changingVisibility = false;
				suppressSelectionEvents = false;
			}
			if (SelectedTab != selected)
			{
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		private void ApplyPendingVisibility()
		{
			if (pendingVisibility.Count == 0)
			{
				return;
			}
			KeyValuePair<TabPageAdv, bool>[] pending = new KeyValuePair<TabPageAdv, bool>[pendingVisibility.Count];
			((ICollection<KeyValuePair<TabPageAdv, bool>>) pendingVisibility).CopyTo(pending, 0);
			pendingVisibility.Clear();
			foreach (KeyValuePair<TabPageAdv, bool> change in pending)
			{
				if (change.Key.TabVisible == change.Value)
				{
					SetTabVisible(change.Key, change.Value);
				}
			}
		}
	}
}

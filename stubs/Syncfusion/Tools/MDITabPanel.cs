// Stand-in for Syncfusion.Windows.Forms.Tools.MDITabPanel, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The tab strip of one tab group of a <see cref="TabbedGroupedMDIManager"/>: one tab per MDI
	/// child form (the tab page's Tag is the form). Choosing a tab activates its form; any mouse
	/// button selects the tab under the mouse before MouseDown is raised, and the right button
	/// opens the manager's tab context menu.
	/// </summary>
	public class MDITabPanel : TabControlAdv
	{
		private readonly TabbedGroupedMDIManager manager;

		/// <summary>
		/// Creates the strip for a manager.
		/// </summary>
		public MDITabPanel(TabbedGroupedMDIManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// Height of the strip: the tab row and the borders.
		/// </summary>
		internal int StripHeight
		{
			get { return ItemSize.Height + 6; }
		}

		/// <summary>
		/// The tab under a point, or -1.
		/// </summary>
		internal int TabIndexAt(Point point)
		{
			for (int i = 0; i < TabPages.Count; i++)
			{
				if (GetTabRect(i).Contains(point))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Selects the tab under the mouse (also for the right and middle buttons), then raises
		/// MouseDown.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				int index = TabIndexAt(e.Location);
				if (index >= 0 && index != SelectedIndex)
				{
					SelectedIndex = index;
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises MouseUp; a released right button over a tab opens the tab context menu.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right && manager != null && TabIndexAt(e.Location) >= 0)
			{
				manager.ShowTabContextMenu(this, e.Location);
			}
		}
	}
}

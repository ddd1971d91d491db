// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A context menu showing the items of its <see cref="ParentBarItem"/>. <see cref="BeforePopup"/>
	/// is raised before every showing (a handler may rebuild the items or cancel); the menu is
	/// then built from the items as they are at that moment.
	/// </summary>
	public class PopupMenu : System.ComponentModel.Component
	{
		private ContextMenuStrip menuStrip;

		/// <summary>
		/// Raised before the menu is shown; set Cancel to keep it closed.
		/// </summary>
		public event CancelMouseEventHandler BeforePopup;

		/// <summary>
		/// Creates a menu with no items.
		/// </summary>
		public PopupMenu()
		{
		}

		/// <summary>
		/// The item whose child items the menu shows.
		/// </summary>
		public ParentBarItem ParentBarItem { get; set; }

		/// <summary>
		/// Shows the menu at a point in the client coordinates of a control.
		/// </summary>
		public void Show(Control control, Point point)
		{
			Point screenPoint = control != null ? control.PointToScreen(point) : point;
			CancelMouseEventArgs args = new CancelMouseEventArgs(new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0));
			OnBeforePopup(args);
			if (args.Cancel || ParentBarItem == null)
			{
				return;
			}

			ToolStripItem[] items = ParentBarItem.CreateMenuItems();
			if (items.Length == 0)
			{
				return;
			}
			if (menuStrip != null)
			{
				menuStrip.Dispose();
			}
			menuStrip = new ContextMenuStrip();
			menuStrip.Items.AddRange(items);
			menuStrip.Show(screenPoint);
		}

		/// <summary>
		/// True while the menu is open.
		/// </summary>
		internal bool IsShowing
		{
			get { return menuStrip != null && menuStrip.Visible; }
		}

		/// <summary>
		/// Raises <see cref="BeforePopup"/>.
		/// </summary>
		protected virtual void OnBeforePopup(CancelMouseEventArgs e)
		{
			if (BeforePopup != null)
			{
				BeforePopup(this, e);
			}
		}

		/// <summary>
		/// Releases the menu window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && menuStrip != null)
			{
				menuStrip.Dispose();
				menuStrip = null;
			}
			base.Dispose(disposing);
		}
	}
}

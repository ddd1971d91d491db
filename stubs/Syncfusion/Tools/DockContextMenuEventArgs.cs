// Stand-in for Syncfusion.Windows.Forms.Tools.DockContextMenuEventArgs, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The context menu of a docked window, before it is shown; handlers may hide or add items.
	/// </summary>
	public class DockContextMenuEventArgs : System.EventArgs
	{
		private readonly PopupMenu contextMenu;

		/// <summary>
		/// Data for a menu about to be shown.
		/// </summary>
		public DockContextMenuEventArgs(PopupMenu contextMenu)
		{
			this.contextMenu = contextMenu;
		}

		/// <summary>
		/// The menu; its ParentBarItem holds the items.
		/// </summary>
		public PopupMenu ContextMenu
		{
			get { return contextMenu; }
		}
	}
}

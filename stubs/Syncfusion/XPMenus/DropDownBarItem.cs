// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.DropDownBarItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A menu item that opens a <see cref="Syncfusion.Windows.Forms.PopupControlContainer"/>
	/// (for example a color palette) beside it when chosen.
	/// </summary>
	public class DropDownBarItem : BarItem
	{
		/// <summary>
		/// Creates an item with no popup.
		/// </summary>
		public DropDownBarItem()
		{
		}

		/// <summary>
		/// The popup shown when the item is chosen.
		/// </summary>
		public Syncfusion.Windows.Forms.PopupControlContainer PopupControlContainer { get; set; }

		/// <summary>
		/// A menu entry that opens the popup beside itself.
		/// </summary>
		internal override ToolStripItem CreateMenuItem()
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem(Text, GetImage());
			menuItem.Enabled = Enabled;
			menuItem.Click += delegate
			{
				if (PopupControlContainer != null)
				{
					Rectangle bounds = menuItem.Bounds;
					Point location = menuItem.Owner != null
						? menuItem.Owner.PointToScreen(new Point(bounds.Right, bounds.Top))
						: Control.MousePosition;
					PopupControlContainer.ShowPopup(location);
				}
			};
			return menuItem;
		}
	}
}

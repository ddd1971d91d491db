// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// A menu (or submenu) item holding child items, with separators before the items whose
	/// indices are listed in <see cref="SeparatorIndices"/>.
	/// </summary>
	public class ParentBarItem : BarItem
	{
		private readonly List<BarItem> items = new List<BarItem>();
		private readonly List<int> separatorIndices = new List<int>();

		/// <summary>
		/// Creates an empty parent item.
		/// </summary>
		public ParentBarItem()
		{
		}

		/// <summary>
		/// The child items, in menu order.
		/// </summary>
		public List<BarItem> Items
		{
			get { return items; }
		}

		/// <summary>
		/// Indices of the child items that get a separator line before them. An index listed more
		/// than once still gives one separator; 0 and indices at or past the end give none.
		/// </summary>
		public List<int> SeparatorIndices
		{
			get { return separatorIndices; }
		}

		/// <summary>
		/// Merges the child items of another parent item into this one. Each merged item goes
		/// before the first item of this menu whose MergeOrder is higher than its own, or at the
		/// end.
		/// </summary>
		public void MergeItems(ParentBarItem parentItem)
		{
			if (parentItem == null || parentItem == this)
			{
				return;
			}
			foreach (BarItem item in parentItem.Items.ToArray())
			{
				int index = items.FindIndex(existing => existing.MergeOrder > item.MergeOrder);
				if (index < 0)
				{
					items.Add(item);
				}
				else
				{
					items.Insert(index, item);
				}
			}
		}

		/// <summary>
		/// Builds the menu entries for the visible child items, with their separators.
		/// </summary>
		internal ToolStripItem[] CreateMenuItems()
		{
			List<ToolStripItem> menuItems = new List<ToolStripItem>();
			bool pendingSeparator = false;
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0 && separatorIndices.Contains(i))
				{
					pendingSeparator = true;
				}
				BarItem item = items[i];
				if (item == null || !item.Visible)
				{
					continue;
				}
				if (pendingSeparator && menuItems.Count > 0)
				{
					menuItems.Add(new ToolStripSeparator());
				}
				pendingSeparator = false;
				menuItems.Add(item.CreateMenuItem());
			}
			return menuItems.ToArray();
		}

		/// <summary>
		/// A submenu entry holding the child items.
		/// </summary>
		internal override ToolStripItem CreateMenuItem()
		{
			ToolStripMenuItem menuItem = new ToolStripMenuItem(Text, GetImage());
			menuItem.Enabled = Enabled;
			menuItem.DropDownItems.AddRange(CreateMenuItems());
			if (menuItem.DropDownItems.Count == 0)
			{
				// an empty submenu is shown disabled, so it does not open an empty list
				menuItem.Enabled = false;
			}
			return menuItem;
		}
	}
}

// Stand-in for the tab group collection of Syncfusion.Windows.Forms.Tools.TabbedGroupedMDIManager, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.ObjectModel;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The tab groups of a <see cref="TabbedGroupedMDIManager"/>; adding a group gives it a tab
	/// strip, removing it takes the strip away.
	/// </summary>
	public class TabbedGroupCollection : Collection<TabbedGroup>
	{
		private readonly TabbedGroupedMDIManager manager;

		internal TabbedGroupCollection(TabbedGroupedMDIManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// Adds a group at a position (a group already here stays where it is).
		/// </summary>
		protected override void InsertItem(int index, TabbedGroup item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			if (Contains(item))
			{
				return;
			}
			if (item.Manager != null && item.Manager != manager)
			{
				item.Manager.TabbedGroups.Remove(item);
			}
			base.InsertItem(index, item);
			manager.OnGroupAdded(item);
		}

		/// <summary>
		/// Removes the group at a position.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			TabbedGroup item = this[index];
			base.RemoveItem(index);
			manager.OnGroupRemoved(item);
		}

		/// <summary>
		/// Replaces the group at a position.
		/// </summary>
		protected override void SetItem(int index, TabbedGroup item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		/// <summary>
		/// Removes all groups.
		/// </summary>
		protected override void ClearItems()
		{
			while (Count > 0)
			{
				RemoveItem(Count - 1);
			}
		}
	}
}

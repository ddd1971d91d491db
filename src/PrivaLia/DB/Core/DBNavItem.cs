using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A navigation item (search or list) the user can open.
	/// </summary>
	[Serializable]
	public class DBNavItem
	{
		/// <summary>An unnamed item.</summary>
		public DBNavItem()
		{
		}

		/// <summary>An item with a name.</summary>
		public DBNavItem(string name)
		{
			Name = name;
		}

		/// <summary>The item's unique name.</summary>
		public string Name { get; set; }

		/// <summary>The id of the item's specification on the server (rights and favourites are kept by it).</summary>
		public long AppSpecId { get; set; }

		/// <summary>The table the item shows.</summary>
		public string TableName { get; set; }

		/// <summary>How often the user invoked the item on the current sheet (used to sort).</summary>
		public int TimesInvoked { get; set; }

		/// <summary>True while the item is open.</summary>
		public bool IsActive { get; set; }

		/// <summary>The name with the table it shows: "Open Permits (Permit)".</summary>
		public virtual string ExpandedDisplayName
		{
			get { return string.IsNullOrEmpty(TableName) ? Name : string.Format("{0} ({1})", Name, TableName); }
		}

		/// <summary>The name.</summary>
		public override string ToString()
		{
			return Name ?? string.Empty;
		}
	}
}

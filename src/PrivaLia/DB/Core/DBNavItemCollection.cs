using System;
using System.Collections.ObjectModel;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The searches and lists the user may use.
	/// </summary>
	[Serializable]
	public class DBNavItemCollection : Collection<DBNavItem>
	{
		/// <summary>When the server last changed the items.</summary>
		public DateTime TimeStamp { get; set; }

		/// <summary>The item with that name (case ignored), else the item whose AppSpecId is that number; null when none.</summary>
		public DBNavItem this[string key]
		{
			get
			{
				if (string.IsNullOrEmpty(key))
				{
					return null;
				}
				foreach (DBNavItem item in this)
				{
					if (string.Equals(item.Name, key, StringComparison.OrdinalIgnoreCase))
					{
						return item;
					}
				}
				long id;
				if (long.TryParse(key, out id))
				{
					foreach (DBNavItem item in this)
					{
						if (item.AppSpecId == id)
						{
							return item;
						}
					}
				}
				return null;
			}
		}
	}
}

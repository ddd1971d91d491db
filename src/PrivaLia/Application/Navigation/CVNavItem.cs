using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Navigation
{
	/// <summary>
	/// A navigation item (search or list) as an application item.
	/// </summary>
	[Serializable]
	public class CVNavItem : CVApplicationItem
	{
		private readonly DBNavItem dbNavItem;

		/// <summary>The application item of the navigation item.</summary>
		public CVNavItem(DBNavItem dbNavItem)
		{
			if (dbNavItem == null)
			{
				throw new ArgumentNullException("dbNavItem");
			}
			this.dbNavItem = dbNavItem;
		}

		/// <summary>The navigation item.</summary>
		public DBNavItem DBNavItem
		{
			get { return dbNavItem; }
		}

		/// <summary>The navigation item's name.</summary>
		public override string Name
		{
			get { return dbNavItem.Name; }
			set { dbNavItem.Name = value; }
		}

		/// <summary>The navigation item's AppSpecId.</summary>
		public override long RecordId
		{
			get { return dbNavItem.AppSpecId; }
			set { dbNavItem.AppSpecId = value; }
		}
	}
}

using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Navigation
{
	/// <summary>
	/// A list as an application item.
	/// </summary>
	[Serializable]
	public class CVList : CVNavItem
	{
		/// <summary>The application item of the DBListTable.</summary>
		public CVList(DBListTable dbListTable)
			: base(dbListTable)
		{
		}

		/// <summary>The DBListTable.</summary>
		public DBListTable DBListTable
		{
			get { return (DBListTable)DBNavItem; }
		}
	}
}

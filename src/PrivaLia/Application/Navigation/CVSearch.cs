using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Navigation
{
	/// <summary>
	/// A search as an application item.
	/// </summary>
	[Serializable]
	public class CVSearch : CVNavItem
	{
		/// <summary>The application item of the DBSearch.</summary>
		public CVSearch(DBSearch dbSearch)
			: base(dbSearch)
		{
		}

		/// <summary>The DBSearch.</summary>
		public DBSearch DBSearch
		{
			get { return (DBSearch)DBNavItem; }
		}
	}
}

using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Navigation
{
	/// <summary>
	/// A document search as an application item.
	/// </summary>
	[Serializable]
	public class CVDocSearch : CVNavItem
	{
		/// <summary>The application item of the DBDocSearch.</summary>
		public CVDocSearch(DBDocSearch dbDocSearch)
			: base(dbDocSearch)
		{
		}

		/// <summary>The DBDocSearch.</summary>
		public DBDocSearch DBDocSearch
		{
			get { return (DBDocSearch)DBNavItem; }
		}
	}
}

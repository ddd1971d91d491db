using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A search of the document repository.
	/// </summary>
	[Serializable]
	public class DBDocSearch : DBNavItem
	{
		/// <summary>A document search with a name.</summary>
		public DBDocSearch(string name)
			: base(name)
		{
		}
	}
}

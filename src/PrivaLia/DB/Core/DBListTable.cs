using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A list: records of a table the user collected (e.g. with Copy To List).
	/// </summary>
	[Serializable]
	public class DBListTable : DBNavItem
	{
		/// <summary>An unnamed list.</summary>
		public DBListTable()
		{
		}

		/// <summary>A list with a name, of records of the table.</summary>
		public DBListTable(string name, string tableName)
			: base(name)
		{
			TableName = tableName;
		}
	}
}

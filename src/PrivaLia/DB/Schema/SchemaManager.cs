using System;
using PrivaLia.DB.Schema.DB;

namespace PrivaLia.DB.Schema
{
	/// <summary>
	/// Holds the current database schema.
	/// </summary>
	public static class SchemaManager
	{
		private static DBSchema schema = new DBSchema();

		/// <summary>The current schema; an empty one until the server's schema is set, never null.</summary>
		public static DBSchema Schema
		{
			get { return schema; }
			set { schema = value ?? new DBSchema(); }
		}
	}
}

using System;

namespace PrivaLia.DB.Schema
{
	/// <summary>
	/// Kinds of tables in the schema.
	/// </summary>
	[Flags]
	public enum TableTypes
	{
		/// <summary>Tables holding the application's records.</summary>
		Data = 1,
		/// <summary>Tables listing the values a field may take.</summary>
		Lookup = 2
	}
}

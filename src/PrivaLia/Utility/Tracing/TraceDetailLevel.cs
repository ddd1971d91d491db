using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// How much of a data context a trace shows.
	/// </summary>
	public enum TraceDetailLevel
	{
		/// <summary>The values as they are logged: each table's rows with their field values.</summary>
		Logged
	}
}

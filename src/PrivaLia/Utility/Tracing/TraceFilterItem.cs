using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Trace events matching a filter are not reported.
	/// </summary>
	[Serializable]
	public class TraceFilterItem : TraceItem
	{
		/// <summary>
		/// Creates a filter for every Misc object at both locations.
		/// </summary>
		public TraceFilterItem()
		{
		}
	}
}

using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// When the configuration has triggers, reporting starts at the first event matching one.
	/// </summary>
	[Serializable]
	public class TraceTriggerItem : TraceItem
	{
		/// <summary>
		/// Creates a trigger for every Misc object at both locations.
		/// </summary>
		public TraceTriggerItem()
		{
		}
	}
}

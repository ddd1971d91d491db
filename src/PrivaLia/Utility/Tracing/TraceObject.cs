using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// What a trace event is about.
	/// </summary>
	public enum TraceObject
	{
		/// <summary>A form or data event.</summary>
		Event,
		/// <summary>A block of work (e.g. a rule set).</summary>
		Block,
		/// <summary>A calculation (expression).</summary>
		Calculation,
		/// <summary>Anything else.</summary>
		Misc
	}
}

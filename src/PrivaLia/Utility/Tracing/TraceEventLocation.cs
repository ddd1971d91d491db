using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Where in a traced object's run an event was raised. Both matches entry and exit.
	/// </summary>
	[Flags]
	public enum TraceEventLocation
	{
		/// <summary>On entry.</summary>
		Entry = 1,
		/// <summary>On exit.</summary>
		Exit = 2,
		/// <summary>Entry or exit (filters).</summary>
		Both = Entry | Exit,
		/// <summary>On returning a value.</summary>
		Return = 4
	}
}

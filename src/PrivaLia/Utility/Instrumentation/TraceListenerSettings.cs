using System;
using System.ComponentModel;
using System.Diagnostics;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// One listener of a logging source: what kind it is and where it writes.
	/// </summary>
	[Serializable]
	public class TraceListenerSettings
	{
		/// <summary>
		/// Creates empty settings (a default listener).
		/// </summary>
		public TraceListenerSettings()
		{
			TraceOutputOptions = TraceOptions.DateTime;
		}

		/// <summary>
		/// The listener's name.
		/// </summary>
		[Category("Listener"), Description("The name of the listener.")]
		public string Name { get; set; }

		/// <summary>
		/// The listener's type, e.g. System.Diagnostics.TextWriterTraceListener; empty means
		/// System.Diagnostics.DefaultTraceListener.
		/// </summary>
		[Category("Listener"), Description("The full name of the listener type, e.g. System.Diagnostics.TextWriterTraceListener.")]
		public string TypeName { get; set; }

		/// <summary>
		/// The listener's constructor argument, e.g. the log file name.
		/// </summary>
		[Category("Listener"), Description("The constructor argument of the listener, e.g. the log file name.")]
		public string InitializeData { get; set; }

		/// <summary>
		/// Which details the listener writes with each event.
		/// </summary>
		[Category("Output"), Description("The details written with each event.")]
		public TraceOptions TraceOutputOptions { get; set; }
	}
}

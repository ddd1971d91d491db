using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Diagnostic tracing: traced code reports events here, and the diagnostics panel listens.
	/// Tracing is on once Initialize has been given a configuration.
	/// </summary>
	public static class CVTracer
	{
		private static readonly object syncRoot = new object();
		private static TraceConfiguration configuration = new TraceConfiguration();
		private static bool enabled;
		private static bool triggered;

		/// <summary>
		/// Raised for each reported trace event (from the thread that traced).
		/// </summary>
		public static event EventHandler<TraceEventArgs> TraceEvent;

		/// <summary>
		/// Raised for each reported trace message (from the thread that traced).
		/// </summary>
		public static event EventHandler<TraceMessageArgs> TraceMessageEvent;

		/// <summary>
		/// True when tracing is on.
		/// </summary>
		public static bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// The filters and triggers in force; never null (an empty configuration until
		/// Initialize is called).
		/// </summary>
		public static TraceConfiguration Configuration
		{
			get { return configuration; }
		}

		/// <summary>
		/// Takes the configuration and turns tracing on; a null configuration turns it off.
		/// </summary>
		public static void Initialize(TraceConfiguration traceConfiguration)
		{
			lock (syncRoot)
			{
				configuration = traceConfiguration ?? new TraceConfiguration();
				enabled = traceConfiguration != null;
				triggered = false;
			}
		}

		/// <summary>
		/// Reports a trace event unless tracing is off, a filter matches it, or the configuration
		/// has triggers and none has matched yet.
		/// </summary>
		public static void Trace(object sender, TraceEventArgs e)
		{
			if (!enabled || e == null)
			{
				return;
			}
			lock (syncRoot)
			{
				if (!triggered && configuration.HasTriggers)
				{
					if (!configuration.IsTriggered(e))
					{
						return;
					}
					triggered = true;
				}
				if (configuration.IsFiltered(e))
				{
					return;
				}
			}
			EventHandler<TraceEventArgs> handler = TraceEvent;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Reports a free text line while tracing is on.
		/// </summary>
		public static void TraceMessage(object sender, string message)
		{
			if (!enabled)
			{
				return;
			}
			EventHandler<TraceMessageArgs> handler = TraceMessageEvent;
			if (handler != null)
			{
				handler(sender, new TraceMessageArgs(message));
			}
		}
	}
}

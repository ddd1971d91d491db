using System;
using System.Collections.ObjectModel;
using PrivaLia.AppSpec;
using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.AppSpec.Instrumentation
{
	/// <summary>
	/// A product's logging set-up kept on the server (named after the product).
	/// </summary>
	[Serializable]
	public class LoggingSpec : AppObject
	{
		private readonly Collection<TraceSourceSettings> sources = new Collection<TraceSourceSettings>();

		/// <summary>An empty set-up.</summary>
		public LoggingSpec()
			: base(AppSpecCategory.Logging)
		{
		}

		/// <summary>The logging sources.</summary>
		public Collection<TraceSourceSettings> Sources
		{
			get { return sources; }
		}
	}
}

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// A logging source: its name, the least severe events it passes and its listeners.
	/// </summary>
	[Serializable]
	public class TraceSourceSettings
	{
		private readonly Collection<TraceListenerSettings> listeners = new Collection<TraceListenerSettings>();

		/// <summary>
		/// Creates settings that pass warnings and errors.
		/// </summary>
		public TraceSourceSettings()
		{
			Level = SourceLevels.Warning;
		}

		/// <summary>
		/// The source name ("Desktop"); empty takes the product name.
		/// </summary>
		[Category("Source"), Description("The name of the source.")]
		public string Name { get; set; }

		/// <summary>
		/// The least severe events the source passes.
		/// </summary>
		[Category("Source"), Description("The least severe events the source passes.")]
		public SourceLevels Level { get; set; }

		/// <summary>
		/// The listeners the source writes to.
		/// </summary>
		[Browsable(false)]
		public Collection<TraceListenerSettings> Listeners
		{
			get { return listeners; }
		}
	}
}

using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// One trace event: an object entered, left or returned.
	/// </summary>
	public class TraceEventArgs : System.EventArgs
	{
		/// <summary>
		/// Describes a trace event.
		/// </summary>
		public TraceEventArgs(TraceObject objectType, TraceEventLocation eventType, string name, string message,
			long elapsedTime, int depth, DataViewContext dataContext)
		{
			ObjectType = objectType;
			EventType = eventType;
			Name = name;
			Message = message;
			ElapsedTime = elapsedTime;
			Depth = depth;
			DataContext = dataContext;
		}

		/// <summary>
		/// The kind of object traced.
		/// </summary>
		public TraceObject ObjectType { get; private set; }

		/// <summary>
		/// Where in the object's run the event was raised.
		/// </summary>
		public TraceEventLocation EventType { get; private set; }

		/// <summary>
		/// The object's full name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Further text.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// On exit, the time the object ran, in ticks (100 ns).
		/// </summary>
		public long ElapsedTime { get; private set; }

		/// <summary>
		/// The nesting depth (0 for a top-level object).
		/// </summary>
		public int Depth { get; private set; }

		/// <summary>
		/// The data the object worked on; may be null.
		/// </summary>
		public DataViewContext DataContext { get; private set; }
	}
}

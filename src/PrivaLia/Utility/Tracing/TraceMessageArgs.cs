using System;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// A free text line for the trace.
	/// </summary>
	public class TraceMessageArgs : System.EventArgs
	{
		private readonly string message;

		/// <summary>
		/// Wraps the message.
		/// </summary>
		public TraceMessageArgs(string message)
		{
			this.message = message;
		}

		/// <summary>
		/// The text.
		/// </summary>
		public string Message
		{
			get { return message; }
		}
	}
}

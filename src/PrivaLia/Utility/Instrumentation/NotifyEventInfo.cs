using System;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// What NotifyErrorEvent reports about an error.
	/// </summary>
	public class NotifyEventInfo
	{
		/// <summary>
		/// Describes an error.
		/// </summary>
		public NotifyEventInfo(string source, string message, string callStack, bool shouldNotifyUser)
		{
			Source = source;
			Message = message;
			CallStack = callStack;
			ShouldNotifyUser = shouldNotifyUser;
		}

		/// <summary>
		/// The name of the event manager that logged the error.
		/// </summary>
		public string Source { get; private set; }

		/// <summary>
		/// The error message.
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// The exception's stack trace, or the logging call's stack when there was no exception.
		/// </summary>
		public string CallStack { get; private set; }

		/// <summary>
		/// True when the user should be told (EventNotifyFlags.DisplayMessageBox).
		/// </summary>
		public bool ShouldNotifyUser { get; private set; }
	}
}

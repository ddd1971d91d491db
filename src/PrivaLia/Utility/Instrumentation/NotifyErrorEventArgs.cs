using System;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// Carries a logged error to EventManager.NotifyErrorEvent handlers.
	/// </summary>
	public class NotifyErrorEventArgs : System.EventArgs
	{
		private readonly NotifyEventInfo eventInfo;

		/// <summary>
		/// Wraps the error's description.
		/// </summary>
		public NotifyErrorEventArgs(NotifyEventInfo eventInfo)
		{
			this.eventInfo = eventInfo;
		}

		/// <summary>
		/// The error.
		/// </summary>
		public NotifyEventInfo EventInfo
		{
			get { return eventInfo; }
		}
	}
}

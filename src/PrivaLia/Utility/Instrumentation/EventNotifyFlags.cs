using System;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// Who hears of a logged error besides the log. An error is always written to the log.
	/// </summary>
	[Flags]
	public enum EventNotifyFlags
	{
		/// <summary>Only the log.</summary>
		None = 0,
		/// <summary>NotifyErrorEvent is raised, without asking to tell the user.</summary>
		Log = 1,
		/// <summary>NotifyErrorEvent is raised asking to tell the user (a message box, as the user's error option says).</summary>
		DisplayMessageBox = 2
	}
}

using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// What the desktop does when an error is reported to the user.
	/// </summary>
	public enum ApplicationErrorAction
	{
		/// <summary>Only log the error.</summary>
		None,
		/// <summary>Show the error in a message box.</summary>
		DisplayMessage,
		/// <summary>Show the error and notify support through the server.</summary>
		DisplayMessageAndNotify,
	}
}

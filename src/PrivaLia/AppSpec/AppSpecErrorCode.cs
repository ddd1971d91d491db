using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// The result of a check-out or check-in of an application object.
	/// </summary>
	public enum AppSpecErrorCode
	{
		/// <summary>Done.</summary>
		NoError,
		/// <summary>No object of that category and name.</summary>
		ObjectNotFound,
		/// <summary>Another user has the object checked out.</summary>
		CheckedOutByAnotherUser,
		/// <summary>The object is not checked out to the caller.</summary>
		NotCheckedOut
	}
}

using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The session kind of the desktop engine: one user per process.
	/// </summary>
	public class SingleUserSession
	{
	}
}

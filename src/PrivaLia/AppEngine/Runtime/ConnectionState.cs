using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The state of the connection to the application server.
	/// </summary>
	public enum ConnectionState
	{
		/// <summary>The server cannot be reached (or was never reached).</summary>
		Disconnected,
		/// <summary>The server answers.</summary>
		Ready,
	}
}

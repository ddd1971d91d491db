using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// Raised when the connection to the application server changes state.
	/// </summary>
	public delegate void ConnectionStateChangedEventHandler(ConnectionState oldState, ConnectionState newState);
}

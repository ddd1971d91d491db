using System;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Receives a status message of the rules engine.
	/// </summary>
	public delegate void StatusMessageEventHandler(string statusMessage);
}

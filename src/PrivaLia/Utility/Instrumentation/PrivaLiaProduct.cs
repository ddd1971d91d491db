using System;

namespace PrivaLia.Utility.Instrumentation
{
	/// <summary>
	/// The products whose logging and tracing are configured separately.
	/// </summary>
	public enum PrivaLiaProduct
	{
		/// <summary>The desktop program.</summary>
		Desktop,
		/// <summary>The desktop client's logging specification on the server.</summary>
		DesktopClient
	}
}

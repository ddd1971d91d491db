using System;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The platform the engine runs on.
	/// </summary>
	public enum RuntimePlatformType
	{
		/// <summary>The Windows desktop client.</summary>
		Windows,
	}
}

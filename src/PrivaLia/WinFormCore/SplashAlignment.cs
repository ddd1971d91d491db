using System;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// Where a Notification opens on the screen's working area.
	/// </summary>
	public enum SplashAlignment
	{
		/// <summary>In the middle of the working area.</summary>
		Center,
		/// <summary>In the bottom right corner, above the task bar.</summary>
		RightBottom
	}
}

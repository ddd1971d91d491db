using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Called on each run of a TimerCV.
	/// </summary>
	public delegate void TimerCallbackDelegate();
}

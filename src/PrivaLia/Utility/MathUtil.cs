using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Numeric conversion helpers.
	/// </summary>
	public static class MathUtil
	{
		/// <summary>
		/// Rounds to the nearest whole number (halves away from zero): 2.5 gives 3, -2.5 gives -3.
		/// </summary>
		public static int ToRoundInt(this double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}
	}
}

using System;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// How catalog items are sorted.
	/// </summary>
	public enum SortStyle
	{
		/// <summary>By name, A to Z.</summary>
		AlphaStraightASC,
		/// <summary>By name, Z to A.</summary>
		AlphaStraightDESC,
		/// <summary>In the user's order (e.g. by use).</summary>
		Custom
	}
}

using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// What the user may do with maps.
	/// </summary>
	public enum MapMode
	{
		/// <summary>No mapping for the user.</summary>
		None,
		/// <summary>The user may view maps.</summary>
		View,
		/// <summary>The user may view and edit maps.</summary>
		Edit,
	}
}

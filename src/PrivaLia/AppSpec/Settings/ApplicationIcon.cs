using System;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// Icons of application items (the name is the icon's key).
	/// </summary>
	public enum ApplicationIcon
	{
		/// <summary>A binder.</summary>
		Binder,
		/// <summary>The binder holding bookmarks.</summary>
		BinderSnapshot
	}
}

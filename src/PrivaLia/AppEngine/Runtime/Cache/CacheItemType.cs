using System;

namespace PrivaLia.AppEngine.Runtime.Cache
{
	/// <summary>
	/// The kinds of item kept in the user's cache folder; each kind has its own sub-folder.
	/// </summary>
	public enum CacheItemType
	{
		/// <summary>Images shown by the help panels.</summary>
		HelpImage,
		/// <summary>The data store (FormsDS) kept between sessions.</summary>
		FormsData,
	}
}

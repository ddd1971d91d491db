using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's spell checking settings.
	/// </summary>
	[Serializable]
	public class SpellCheckSettings
	{
	}
}

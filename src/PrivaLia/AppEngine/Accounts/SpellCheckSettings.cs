using System;

namespace PrivaLia.AppEngine.Accounts
{
	/// <summary>
	/// The user's spell checking settings.
	/// </summary>
	[Serializable]
	public class SpellCheckSettings
	{
		/// <summary>The user dictionary (a word list file); null for none.</summary>
		public string UserDictionaryFile { get; set; }

		/// <summary>The system dictionary (a Hunspell .dic file); null for the default one.</summary>
		public string SystemDictionaryFile { get; set; }
	}
}

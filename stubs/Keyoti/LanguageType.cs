// Stand-in for Keyoti.RapidSpell.LanguageType, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// Languages of the dialog's texts and of the word parser.
	/// </summary>
	public enum LanguageType
	{
		/// <summary>English.</summary>
		ENGLISH
	}
}

// Stand-in for Keyoti.RapidSpell.SuggestionsMethodType, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Keyoti.RapidSpell
{
	/// <summary>
	/// How suggestions are searched for.
	/// </summary>
	public enum SuggestionsMethodType
	{
		/// <summary>Near misses found by hashing (here: Hunspell's suggestion search).</summary>
		HashingSuggestions
	}
}

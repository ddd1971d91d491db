// Stand-in for Keyoti.RapidSpell.RapidSpellDialog, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Keyoti.RapidSpell
{
	public class RapidSpellDialog : System.ComponentModel.Component
	{
	}
}

// Stand-in for Syncfusion.Windows.Forms.Spell.SpellCheckerAdv, a third-party type that can't be had here: the client only imports its namespace and calls nothing in it.
using System;

namespace Syncfusion.Windows.Forms.Spell
{
	/// <summary>
	/// Syncfusion's spell checker. The client imports this namespace but checks spelling with
	/// another component, so nothing here is called.
	/// </summary>
	public class SpellCheckerAdv
	{
	}
}

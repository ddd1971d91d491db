// Stand-in for Syncfusion.Windows.Forms.ColorUISelectedGroup, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// The palette a ColorUIControl shows.
	/// </summary>
	public enum ColorUISelectedGroup
	{
		/// <summary>The standard (named web) colors.</summary>
		StandardColors
	}
}

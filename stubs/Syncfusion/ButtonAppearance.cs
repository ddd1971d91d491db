// Stand-in for Syncfusion.Windows.Forms.ButtonAppearance, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Visual style of a ButtonAdv.
	/// </summary>
	public enum ButtonAppearance
	{
		/// <summary>Raised 3-D look of the classic Office 2000 buttons.</summary>
		Office2000,
		/// <summary>Flat, borderless "Metro" look with an accent color.</summary>
		Metro
	}
}

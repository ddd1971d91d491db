// Stand-in for Syncfusion.Windows.Forms.ButtonAdvBorderStyle, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Border drawn around a ButtonAdv.
	/// </summary>
	public enum ButtonAdvBorderStyle
	{
		/// <summary>A single flat line.</summary>
		Flat
	}
}

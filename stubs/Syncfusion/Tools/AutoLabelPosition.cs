// Stand-in for Syncfusion.Windows.Forms.Tools.AutoLabelPosition, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Where an AutoLabel sits relative to its labeled control.
	/// </summary>
	public enum AutoLabelPosition
	{
		/// <summary>To the left of the control, vertically centered on it.</summary>
		Left
	}
}

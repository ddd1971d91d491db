// Stand-in for Syncfusion.Windows.Forms.AccelerateScrollingBehavior, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Which scrolling a control speeds up when the user keeps scrolling in quick succession.
	/// </summary>
	public enum AccelerateScrollingBehavior
	{
		/// <summary>Vertical mouse-wheel scrolling is accelerated.</summary>
		MouseWheel,
		/// <summary>Vertical and horizontal (Shift + wheel) scrolling are accelerated.</summary>
		VerticalAndHorizontal
	}
}

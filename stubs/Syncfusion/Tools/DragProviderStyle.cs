// Stand-in for Syncfusion.Windows.Forms.Tools.DragProviderStyle, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a docking manager draws the drag feedback.
	/// </summary>
	public enum DragProviderStyle
	{
		/// <summary>A translucent rectangle shows where the window will dock.</summary>
		VS2005
	}
}

// Stand-in for Syncfusion.Windows.Forms.Tools.SplitContainerAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Two panels divided by a movable splitter; everything the client uses (panels, orientation,
	/// splitter width and distance, border, batch initialization) is the WinForms split
	/// container's own.
	/// </summary>
	public class SplitContainerAdv : System.Windows.Forms.SplitContainer
	{
	}
}

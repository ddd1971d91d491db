// Stand-in for Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	/// <summary>
	/// Look of bar items.
	/// </summary>
	public enum PaintStyle
	{
		/// <summary>The Office 2003 professional look.</summary>
		Professional2003
	}
}

// Stand-in for Syncfusion.Windows.Forms.Tools.DockingStyle, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Where a docking manager puts a dockable window.
	/// </summary>
	public enum DockingStyle
	{
		/// <summary>Along the top edge of the host.</summary>
		Top,
		/// <summary>Along the bottom edge of the host.</summary>
		Bottom,
		/// <summary>Along the left edge of the host.</summary>
		Left,
		/// <summary>Along the right edge of the host.</summary>
		Right,
		/// <summary>As a tab beside another docked window.</summary>
		Tabbed,
		/// <summary>In a floating tool window of its own.</summary>
		Floating
	}
}

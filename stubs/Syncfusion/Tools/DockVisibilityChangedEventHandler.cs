// Stand-in for Syncfusion.Windows.Forms.Tools.DockVisibilityChangedEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a docked window being shown or hidden.
	/// </summary>
	public delegate void DockVisibilityChangedEventHandler(object sender, DockVisibilityChangedEventArgs e);
}

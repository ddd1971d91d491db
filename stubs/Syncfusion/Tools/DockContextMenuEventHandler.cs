// Stand-in for Syncfusion.Windows.Forms.Tools.DockContextMenuEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	public delegate void DockContextMenuEventHandler(object sender, DockContextMenuEventArgs e);
}

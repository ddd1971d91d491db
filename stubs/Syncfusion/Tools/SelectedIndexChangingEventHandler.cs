// Stand-in for Syncfusion.Windows.Forms.Tools.SelectedIndexChangingEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Handles a tab control's selection about to change.
	/// </summary>
	public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);
}

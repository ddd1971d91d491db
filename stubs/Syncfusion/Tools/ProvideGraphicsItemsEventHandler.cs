// Stand-in for Syncfusion.Windows.Forms.Tools.ProvideGraphicsItemsEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	public delegate void ProvideGraphicsItemsEventHandler(object sender, ProvideGraphicsItemsEventArgs e);
}

// Stand-in for Syncfusion.Windows.Forms.Tools.QueryAllowedPositionsEventHandler, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	public delegate void QueryAllowedPositionsEventHandler(object sender, QueryAllowedPositionsEventArgs e);
}

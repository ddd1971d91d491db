// Stand-in for Syncfusion.Windows.Forms.Grid.GridControlBase, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Grid
{
	public class GridControlBase : System.Windows.Forms.Control
	{
	}
}

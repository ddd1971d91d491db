// Stand-in for Syncfusion.Windows.Forms.Grid.GridPrintDocument, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Grid
{
	public class GridPrintDocument : System.Drawing.Printing.PrintDocument
	{
	}
}

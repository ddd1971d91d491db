// Stand-in for Syncfusion.Windows.Forms.Grid.GridPrintDocument, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// Prints a grid's cells page after page, repeating the header row on each page.
	/// </summary>
	public class GridPrintDocument : PrintDocument
	{
		private readonly GridControlBase grid;
		private int nextRow;

		/// <summary>
		/// A document printing grid.
		/// </summary>
		public GridPrintDocument(GridControlBase grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			this.grid = grid;
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			nextRow = 1;
			base.OnBeginPrint(e);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			nextRow = GridPainter.DrawRows(e.Graphics, grid.Model, e.MarginBounds, nextRow, grid.Font);
			e.HasMorePages = nextRow <= grid.Model.RowCount;
		}
	}
}

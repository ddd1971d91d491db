// Part of the stand-in for Syncfusion.Windows.Forms.Grid: draws a GridModel's cells for the grid control and its print document.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// Draws the rows of a grid model as a table: a header row, then rows from a given one while they fit.
	/// </summary>
	internal static class GridPainter
	{
		internal const int ColumnWidth = 80;
		internal const int HeaderColumnWidth = 40;

		/// <summary>
		/// Draws the header row and then rows firstRow.. into bounds; returns the first row that did not fit
		/// (RowCount + 1 when all did).
		/// </summary>
		internal static int DrawRows(Graphics graphics, GridModel model, Rectangle bounds, int firstRow, Font font)
		{
			int rowHeight = font.Height + 6;
			int y = bounds.Top;
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.LineAlignment = StringAlignment.Center;
				DrawRow(graphics, model, 0, bounds, y, rowHeight, font, format);
				y += rowHeight;
				int row = Math.Max(1, firstRow);
				while (row <= model.RowCount && y + rowHeight <= bounds.Bottom)
				{
					DrawRow(graphics, model, row, bounds, y, rowHeight, font, format);
					y += rowHeight;
					row++;
				}
				return row;
			}
		}

		private static void DrawRow(Graphics graphics, GridModel model, int row, Rectangle bounds, int y, int rowHeight, Font font, StringFormat format)
		{
			int x = bounds.Left;
			for (int col = 0; col <= model.ColCount && x < bounds.Right; col++)
			{
				int width = Math.Min(col == 0 ? HeaderColumnWidth : ColumnWidth, bounds.Right - x);
				Rectangle cell = new Rectangle(x, y, width, rowHeight);
				bool header = row == 0 || col == 0;
				graphics.FillRectangle(header ? SystemBrushes.Control : Brushes.White, cell);
				graphics.DrawRectangle(SystemPens.ControlDark, cell);
				string text = model[row, col].Text;
				if (text.Length > 0)
				{
					Rectangle textArea = Rectangle.Inflate(cell, -3, 0);
					graphics.DrawString(text, font, Brushes.Black, textArea, format);
				}
				x += width;
			}
		}
	}
}

// Part of the stand-in for DataDynamics.ActiveReports: writes a report's table as PDF, handing the work to PDFsharp.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// Lays a title and a table out on Letter pages (header row repeated on each page, page numbers at the foot).
	/// </summary>
	internal static class ReportPdfWriter
	{
		private const double Margin = 40;
		private const double RowHeight = 16;
		private const double CellPadding = 3;
		private static readonly object fontLock = new object();

		internal static void Write(string fileName, string title, string[] captions, List<string[]> rows)
		{
			EnsureFontResolver();
			XFont titleFont = new XFont(ReportFontResolver.FamilyName, 14, XFontStyleEx.Bold);
			XFont headerFont = new XFont(ReportFontResolver.FamilyName, 9, XFontStyleEx.Bold);
			XFont cellFont = new XFont(ReportFontResolver.FamilyName, 9, XFontStyleEx.Regular);

			using (PdfDocument document = new PdfDocument())
			{
				document.Info.Title = title;
				int rowIndex = 0;
				int pageNumber = 0;
				do
				{
					PdfPage page = document.AddPage();
					// Every page here is Letter size, with fixed margins and row heights.
					// ActiveReports instead takes the paper size and margins from the report's own
					// page settings.
					page.Size = PdfSharp.PageSize.Letter;
					pageNumber++;
					using (XGraphics graphics = XGraphics.FromPdfPage(page))
					{
						double width = page.Width.Point - 2 * Margin;
						double bottom = page.Height.Point - Margin - RowHeight;
						double y = Margin;
						if (pageNumber == 1 && title.Length > 0)
						{
							graphics.DrawString(title, titleFont, XBrushes.Black, new XRect(Margin, y, width, 24), XStringFormats.TopLeft);
							y += 28;
						}
						double cellWidth = captions.Length > 0 ? width / captions.Length : width;
						if (captions.Length > 0)
						{
							DrawRow(graphics, captions, headerFont, XBrushes.LightGray, Margin, y, cellWidth);
							y += RowHeight;
						}
						while (rowIndex < rows.Count && y + RowHeight <= bottom)
						{
							DrawRow(graphics, rows[rowIndex], cellFont, null, Margin, y, cellWidth);
							y += RowHeight;
							rowIndex++;
						}
						graphics.DrawString("Page " + pageNumber, cellFont, XBrushes.Black,
							new XRect(Margin, page.Height.Point - Margin, width, RowHeight), XStringFormats.TopCenter);
					}
				}
				while (rowIndex < rows.Count);
				document.Save(fileName);
			}
		}

		private static void DrawRow(XGraphics graphics, string[] cells, XFont font, XBrush background, double x, double y, double cellWidth)
		{
			for (int i = 0; i < cells.Length; i++)
			{
				XRect cell = new XRect(x + i * cellWidth, y, cellWidth, RowHeight);
				if (background != null)
				{
					graphics.DrawRectangle(background, cell);
				}
				graphics.DrawRectangle(XPens.Gray, cell);
				string text = Fit(graphics, cells[i] ?? string.Empty, font, cellWidth - 2 * CellPadding);
				if (text.Length > 0)
				{
					XRect textArea = new XRect(cell.X + CellPadding, cell.Y, cell.Width - 2 * CellPadding, cell.Height);
					graphics.DrawString(text, font, XBrushes.Black, textArea, XStringFormats.CenterLeft);
				}
			}
		}

		/// <summary>
		/// Shortens text with "..." until it fits width.
		/// </summary>
		private static string Fit(XGraphics graphics, string text, XFont font, double width)
		{
			text = text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
			if (width <= 0)
			{
				return string.Empty;
			}
			if (graphics.MeasureString(text, font).Width <= width)
			{
				return text;
			}
			int length = text.Length;
			while (length > 0 && graphics.MeasureString(text.Substring(0, length) + "...", font).Width > width)
			{
				length--;
			}
			return length > 0 ? text.Substring(0, length) + "..." : string.Empty;
		}

		private static void EnsureFontResolver()
		{
			lock (fontLock)
			{
				if (GlobalFontSettings.FontResolver == null)
				{
					GlobalFontSettings.FontResolver = new ReportFontResolver();
				}
			}
		}
	}
}

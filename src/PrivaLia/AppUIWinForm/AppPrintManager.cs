using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Prints the active sheet, or every sheet of the active binder, one sheet a page scaled to the
	/// page's margins; the subclass says which binder and sheet are active.
	/// </summary>
	public abstract class AppPrintManager
	{
		private readonly PrinterSettings printerSettings = new PrinterSettings();

		/// <summary>
		/// The printer and its settings used for printing.
		/// </summary>
		public PrinterSettings PrinterSettings
		{
			get { return printerSettings; }
		}

		/// <summary>
		/// Lets the user choose the printer and its settings.
		/// </summary>
		public DialogResult PrintSetup()
		{
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.PrinterSettings = printerSettings;
				dialog.UseEXDialog = true;
				return dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Prints the active sheet.
		/// </summary>
		public void Print()
		{
			SheetBase sheet = GetSheet();
			if (sheet != null)
			{
				PrintSheets(new List<SheetBase> { sheet }, sheet.Name);
			}
		}

		/// <summary>
		/// Prints every sheet of the active binder.
		/// </summary>
		public void PrintAll()
		{
			Binder binder = GetBinder();
			if (binder != null && binder.Sheets.Count > 0)
			{
				PrintSheets(new List<SheetBase>(binder.Sheets), binder.CVBinder.Name);
			}
		}

		/// <summary>
		/// The binder printed by PrintAll (null when none is active).
		/// </summary>
		protected abstract Binder GetBinder();

		/// <summary>
		/// The sheet printed by Print (null when none is active).
		/// </summary>
		protected abstract SheetBase GetSheet();

		private void PrintSheets(List<SheetBase> sheets, string documentName)
		{
			int next = 0;
			using (PrintDocument document = new PrintDocument())
			{
				document.DocumentName = documentName ?? string.Empty;
				document.PrinterSettings = printerSettings;
				document.BeginPrint += (sender, e) => next = 0;
				document.PrintPage += (sender, e) =>
				{
					DrawSheet(sheets[next], e);
					next++;
					e.HasMorePages = next < sheets.Count;
				};
				document.Print();
			}
		}

		private static void DrawSheet(SheetBase sheet, PrintPageEventArgs e)
		{
			Size size = sheet.DisplayRectangle.Size;
			size.Width = Math.Max(Math.Max(size.Width, sheet.ColWidthOnHorizontalAlignment), 1);
			size.Height = Math.Max(Math.Max(size.Height, sheet.GetTaskBarBoxChildrenHeight()), 1);
			using (Bitmap image = new Bitmap(size.Width, size.Height))
			{
				sheet.DrawToBitmap(image, new Rectangle(Point.Empty, size));
				Rectangle bounds = e.MarginBounds;
				float scale = Math.Min(1f, Math.Min((float)bounds.Width / size.Width, (float)bounds.Height / size.Height));
				e.Graphics.DrawImage(image, bounds.Left, bounds.Top, size.Width * scale, size.Height * scale);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Prints the active sheet, or every sheet of the active binder, one sheet a page scaled to the
	/// page's margins, with its data or as a blank form; without a printer it shows the print
	/// preview instead. The subclass says which binder and sheet are active.
	/// </summary>
	public abstract class AppPrintManager
	{
		private readonly PrinterSettings printerSettings = new PrinterSettings();
		private PageSettings pageSettings;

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
		/// Lets the user set up the printed page (paper, orientation, margins).
		/// </summary>
		public DialogResult PageSetup()
		{
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.PrinterSettings = printerSettings;
				dialog.PageSettings = pageSettings ?? (pageSettings = new PageSettings(printerSettings));
				return dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Returns to the printer's default page settings.
		/// </summary>
		public void ResetPageSettings()
		{
			pageSettings = null;
		}

		/// <summary>
		/// Prints the active sheet.
		/// </summary>
		public void Print()
		{
			Print(false, false, false);
		}

		/// <summary>
		/// Prints every sheet of the active binder.
		/// </summary>
		public void PrintAll()
		{
			Print(true, false, false);
		}

		/// <summary>
		/// Prints (or previews) the active sheet or every sheet of the active binder, blank (the
		/// bound fields left empty) or with their data.
		/// </summary>
		public void Print(bool allSheets, bool blank, bool preview)
		{
			Binder binder = allSheets ? GetBinder() : null;
			SheetBase sheet = allSheets ? null : GetSheet();
			if (binder != null && binder.Sheets.Count > 0)
			{
				PrintSheets(new List<SheetBase>(binder.Sheets), binder.CVBinder.Name, blank, preview);
			}
			else if (sheet != null)
			{
				PrintSheets(new List<SheetBase> { sheet }, sheet.Name, blank, preview);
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

		private void PrintSheets(List<SheetBase> sheets, string documentName, bool blank, bool preview)
		{
			if (preview || PrinterSettings.InstalledPrinters.Count == 0)
			{
				ShowPreview(sheets, documentName ?? string.Empty, blank);
				return;
			}
			int next = 0;
			using (PrintDocument document = new PrintDocument())
			{
				document.DocumentName = documentName ?? string.Empty;
				document.PrinterSettings = printerSettings;
				if (pageSettings != null)
				{
					document.DefaultPageSettings = pageSettings;
				}
				document.BeginPrint += (sender, e) => next = 0;
				document.PrintPage += (sender, e) =>
				{
					DrawSheet(sheets[next], e.Graphics, e.MarginBounds, blank);
					next++;
					e.HasMorePages = next < sheets.Count;
				};
				document.Print();
			}
		}

		/// <summary>
		/// Shows the pages as Letter pages (100 pixels an inch, one-inch margins).
		/// </summary>
		private static void ShowPreview(List<SheetBase> sheets, string documentName, bool blank)
		{
			Form form = new Form { Text = "Print Preview - " + documentName, Size = new Size(900, 700), AutoScroll = true };
			int top = 10;
			foreach (SheetBase sheet in sheets)
			{
				Bitmap page = new Bitmap(850, 1100);
				using (Graphics graphics = Graphics.FromImage(page))
				{
					graphics.Clear(Color.White);
					DrawSheet(sheet, graphics, new Rectangle(100, 100, 650, 900), blank);
				}
				form.Controls.Add(new PictureBox { Image = page, Size = page.Size, Location = new Point(10, top), BorderStyle = BorderStyle.FixedSingle });
				top += page.Height + 10;
			}
			form.FormClosed += (sender, e) =>
			{
				foreach (PictureBox box in form.Controls)
				{
					box.Image.Dispose();
				}
			};
			form.Show();
		}

		private static void DrawSheet(SheetBase sheet, Graphics graphics, Rectangle bounds, bool blank)
		{
			if (sheet is Sheet)
			{
				// A sheet not shown yet gets its data as showing it does.
				((Sheet)sheet).Initialize(true);
			}
			int width = Math.Max(sheet.ColWidthOnHorizontalAlignment, 1);
			int height = Math.Max(sheet.GetTaskBarBoxChildrenHeight(), 1);
			float scale = Math.Min(1f, Math.Min((float)bounds.Width / width, (float)bounds.Height / height));
			GraphicsState state = graphics.Save();
			graphics.TranslateTransform(bounds.Left, bounds.Top);
			graphics.ScaleTransform(scale, scale);
			DrawControls(sheet, graphics, blank);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws the controls as a form: labels as text, grids as they show, other controls framed with
		/// their text (a blank form leaves the bound fields empty).
		/// </summary>
		private static void DrawControls(Control parent, Graphics graphics, bool blank)
		{
			foreach (Control control in parent.Controls)
			{
				Rectangle box = control.Bounds;
				if ((control is AppGrid || control is DataGridView) && !(blank && control is IBindable))
				{
					DataGridView grid = control as DataGridView;
					if (grid != null && grid.ColumnCount == 0)
					{
						// Under Mono a grid given its data source before its parent, and never shown, binds when given it again.
						object source = grid.DataSource;
						grid.DataSource = null;
						grid.DataSource = source;
					}
					using (Bitmap image = new Bitmap(Math.Max(box.Width, 1), Math.Max(box.Height, 1)))
					{
						control.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
						graphics.DrawImage(image, box);
					}
					continue;
				}
				if (!(control is Label))
				{
					graphics.DrawRectangle(Pens.Gray, box);
				}
				if (!(blank && control is IBindable) && control.Controls.Count == 0)
				{
					graphics.DrawString(control.Text, control.Font, Brushes.Black, box);
				}
				GraphicsState state = graphics.Save();
				graphics.TranslateTransform(box.Left, box.Top);
				DrawControls(control, graphics, blank);
				graphics.Restore(state);
			}
		}
	}
}

// Stand-in for Syncfusion.Windows.Forms.Grid.GridPrintDocument, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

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

		/// <summary>
		/// Prints the grid; on a machine without printers (where printing throws) its pages show in a preview window.
		/// </summary>
		public new void Print()
		{
			if (PrinterSettings.InstalledPrinters.Count > 0)
			{
				base.Print();
				return;
			}
			FlowLayoutPanel pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
			OnBeginPrint(new PrintEventArgs());
			PrintPageEventArgs page;
			do
			{
				Bitmap image = new Bitmap(850, 1100);
				using (Graphics graphics = Graphics.FromImage(image))
				{
					graphics.Clear(Color.White);
					page = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
					OnPrintPage(page);
				}
				pages.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize });
			}
			while (page.HasMorePages);
			Form preview = new Form { Text = "Print Preview - " + DocumentName, Size = new Size(900, 700) };
			preview.Controls.Add(pages);
			preview.Show();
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

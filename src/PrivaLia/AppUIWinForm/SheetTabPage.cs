using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tab page of a binder panel holding one sheet, placed left, centred or right in the page.
	/// </summary>
	public class SheetTabPage : TabPageAdv
	{
		private SheetBase sheet;
		private HorizontalAlignment alignment = HorizontalAlignment.Left;
		private bool loadInitialContext = true;

		/// <summary>
		/// Creates an empty page.
		/// </summary>
		public SheetTabPage()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// The sheet on the page.
		/// </summary>
		public SheetBase Sheet
		{
			get { return sheet; }
		}

		/// <summary>
		/// True when the sheet loads its initial records when it is first shown.
		/// </summary>
		public bool LoadInitialContext
		{
			get { return loadInitialContext; }
			set { loadInitialContext = value; }
		}

		/// <summary>
		/// Puts the sheet on the page, placed left, centred or right as the user's setting says.
		/// </summary>
		public void InitializeSheetPanel(SheetBase sheet, SheetTabAlignment sheetTabAlignment)
		{
			if (sheet == null)
			{
				throw new ArgumentNullException("sheet");
			}
			this.sheet = sheet;
			switch (sheetTabAlignment)
			{
				case SheetTabAlignment.Centre:
					alignment = HorizontalAlignment.Center;
					break;
				case SheetTabAlignment.Right:
					alignment = HorizontalAlignment.Right;
					break;
				default:
					alignment = HorizontalAlignment.Left;
					break;
			}
			Text = sheet.Name;
			Tag = sheet;
			Sheet dataSheet = sheet as Sheet;
			if (dataSheet != null && !string.IsNullOrEmpty(dataSheet.SheetIcon))
			{
				ImageKey = dataSheet.SheetIcon;
			}
			sheet.Dock = DockStyle.None;
			Controls.Add(sheet);
			PlaceSheet();
		}

		/// <summary>
		/// Shows the sheet: binds it on first showing and, when focus is true, gives it the focus.
		/// </summary>
		public void ActivateSheet(bool focus)
		{
			if (sheet == null)
			{
				return;
			}
			Sheet dataSheet = sheet as Sheet;
			if (dataSheet != null)
			{
				dataSheet.Initialize(loadInitialContext);
			}
			if (focus)
			{
				sheet.Focus();
			}
		}

		/// <summary>
		/// Keeps the sheet at its alignment when the page is resized.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			PlaceSheet();
		}

		private void PlaceSheet()
		{
			if (sheet == null)
			{
				return;
			}
			Size size = sheet.Size;
			int x = 0;
			if (alignment == HorizontalAlignment.Center)
			{
				x = Math.Max(0, (ClientSize.Width - size.Width) / 2);
			}
			else if (alignment == HorizontalAlignment.Right)
			{
				x = Math.Max(0, ClientSize.Width - size.Width);
			}
			sheet.Location = new Point(x + AutoScrollPosition.X, AutoScrollPosition.Y);
		}
	}
}

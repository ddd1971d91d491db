// Stand-in for AxStellent.IBPM.Interop.Imaging.Controls.AxOptPage, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;
using Stellent.IBPM.Interop.Common;

namespace AxStellent.IBPM.Interop.Imaging.Controls
{
	/// <summary>
	/// The imaging page viewer (an ActiveX host). The real control fetches the page from the imaging server; this
	/// stand-in checks the request and shows which document and page it was asked for.
	/// </summary>
	public class AxOptPage : Control
	{
		private DocInfoClass document;
		private int pageNumber;
		private int fitSides;

		/// <summary>
		/// An empty viewer.
		/// </summary>
		public AxOptPage()
		{
			BackColor = SystemColors.AppWorkspace;
			ForeColor = SystemColors.ControlText;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The session pages are loaded in; set before LoadOptikaPage.
		/// </summary>
		public UserToken UserToken { get; set; }

		/// <summary>
		/// How the page fits the viewer (0 none, 1 fit both sides).
		/// </summary>
		public int FitSides
		{
			get { return fitSides; }
			set
			{
				fitSides = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Loads a page of the document described by docInfo; flags and annotation name as the server takes them.
		/// </summary>
		public void LoadOptikaPage(DocInfoClass docInfo, int flags, int page, string annotationName)
		{
			if (UserToken == null)
			{
				throw new InvalidOperationException("Set UserToken before loading a page.");
			}
			if (docInfo == null || docInfo.DocumentID == null || string.IsNullOrEmpty(docInfo.DocumentID.UniqueID))
			{
				throw new ArgumentException("The document info names no document.", "docInfo");
			}
			document = docInfo;
			pageNumber = page;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (document == null)
			{
				return;
			}
			Rectangle sheet = ClientRectangle;
			sheet.Inflate(-16, -16);
			if (fitSides == 0)
			{
				// Unfitted, the page keeps a letter-sized aspect ratio.
				sheet.Width = Math.Min(sheet.Width, sheet.Height * 85 / 110);
			}
			if (sheet.Width <= 0 || sheet.Height <= 0)
			{
				return;
			}
			e.Graphics.FillRectangle(Brushes.White, sheet);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, sheet);
			string caption = string.Format("Document {0}\r\nPage {1}", document.DocumentID.UniqueID, pageNumber);
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				e.Graphics.DrawString(caption, Font, Brushes.Black, sheet, format);
			}
		}
	}
}

// Part of the stand-in for Syncfusion.XlsIO: the workbook ExcelUtils creates, handing the work to ClosedXML.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// A workbook held by ClosedXML.
	/// </summary>
	internal class ClosedXmlWorkbook : IWorkbook
	{
		private readonly XLWorkbook workbook;
		private readonly List<IWorksheet> worksheets = new List<IWorksheet>();
		private bool saved;
		private bool closed;

		internal ClosedXmlWorkbook(int sheetsCount)
		{
			workbook = new XLWorkbook();
			for (int i = 1; i <= sheetsCount; i++)
			{
				worksheets.Add(new ClosedXmlWorksheet(workbook.AddWorksheet("Sheet" + i)));
			}
		}

		public IReadOnlyList<IWorksheet> Worksheets
		{
			get { return worksheets; }
		}

		/// <summary>
		/// Writes an Office Open XML workbook to fileName, whatever its extension (".xls" included: ClosedXML
		/// refuses such names, so it writes through a stream).
		/// </summary>
		public void SaveAs(string fileName)
		{
			if (closed)
			{
				throw new ObjectDisposedException("IWorkbook");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("A file name is needed.", "fileName");
			}
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				workbook.SaveAs(stream);
			}
			saved = true;
		}

		public void Close()
		{
			if (closed)
			{
				return;
			}
			closed = true;
			workbook.Dispose();
			if (!saved && ExcelUtils.ThrowNotSavedOnDestroy)
			{
				throw new ExcelWorkbookNotSavedException("The workbook was closed without being saved.");
			}
		}
	}
}

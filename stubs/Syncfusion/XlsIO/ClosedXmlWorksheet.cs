// Part of the stand-in for Syncfusion.XlsIO: a worksheet held by ClosedXML.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// A worksheet held by ClosedXML.
	/// </summary>
	internal class ClosedXmlWorksheet : IWorksheet
	{
		private readonly IXLWorksheet worksheet;

		internal ClosedXmlWorksheet(IXLWorksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public void SetValue(int row, int column, string value)
		{
			worksheet.Cell(row, column).SetValue(value ?? string.Empty);
		}

		public void SetNumber(int row, int column, double value)
		{
			worksheet.Cell(row, column).SetValue(value);
		}
	}
}

// Stand-in for Syncfusion.XlsIO.ExcelUtils, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// Creates workbooks (written by ClosedXML as Office Open XML spreadsheets).
	/// </summary>
	public static class ExcelUtils
	{
		private static bool throwNotSavedOnDestroy = true;

		/// <summary>
		/// Whether closing a workbook that was never saved throws ExcelWorkbookNotSavedException (default true).
		/// </summary>
		public static bool ThrowNotSavedOnDestroy
		{
			get { return throwNotSavedOnDestroy; }
			set { throwNotSavedOnDestroy = value; }
		}

		/// <summary>
		/// A new workbook with sheetsCount empty worksheets named Sheet1, Sheet2, ...
		/// </summary>
		public static IWorkbook CreateWorkbook(int sheetsCount)
		{
			if (sheetsCount < 1)
			{
				throw new ArgumentOutOfRangeException("sheetsCount", "A workbook needs at least one worksheet.");
			}
			return new ClosedXmlWorkbook(sheetsCount);
		}
	}
}

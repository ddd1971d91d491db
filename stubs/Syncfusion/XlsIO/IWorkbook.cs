// Stand-in for Syncfusion.XlsIO.IWorkbook, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// A workbook: its worksheets, saving and closing.
	/// </summary>
	public interface IWorkbook
	{
		/// <summary>
		/// The worksheets, from index 0.
		/// </summary>
		IReadOnlyList<IWorksheet> Worksheets { get; }

		/// <summary>
		/// Writes the workbook to fileName.
		/// </summary>
		void SaveAs(string fileName);

		/// <summary>
		/// Releases the workbook; throws ExcelWorkbookNotSavedException when it was never saved and
		/// ExcelUtils.ThrowNotSavedOnDestroy is set.
		/// </summary>
		void Close();
	}
}

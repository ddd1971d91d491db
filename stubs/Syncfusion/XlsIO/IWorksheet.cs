// Stand-in for Syncfusion.XlsIO.IWorksheet, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// A worksheet's cells, addressed by row and column from 1.
	/// </summary>
	public interface IWorksheet
	{
		/// <summary>
		/// Puts text into the cell.
		/// </summary>
		void SetValue(int row, int column, string value);

		/// <summary>
		/// Puts a number into the cell.
		/// </summary>
		void SetNumber(int row, int column, double value);
	}
}

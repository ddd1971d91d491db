// Stand-in for Syncfusion.GridExcelConverter.ConverterOptions, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.GridExcelConverter
{
	/// <summary>
	/// What a grid export includes beyond the cells and the column headers.
	/// </summary>
	[Flags]
	public enum ConverterOptions
	{
		/// <summary>Also export the row header column.</summary>
		RowHeaders = 1
	}
}

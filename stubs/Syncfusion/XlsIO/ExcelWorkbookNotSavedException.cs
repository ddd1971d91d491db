// Stand-in for Syncfusion.XlsIO.ExcelWorkbookNotSavedException, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.XlsIO
{
	/// <summary>
	/// Thrown when a workbook that was never saved is closed while ExcelUtils.ThrowNotSavedOnDestroy is set.
	/// </summary>
	public class ExcelWorkbookNotSavedException : Exception
	{
		/// <summary>
		/// An exception with message.
		/// </summary>
		public ExcelWorkbookNotSavedException(string message)
			: base(message)
		{
		}
	}
}

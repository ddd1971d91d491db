// Stand-in for Syncfusion.XlsIO.ExcelWorkbookNotSavedException, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.XlsIO
{
	public class ExcelWorkbookNotSavedException : System.Exception
	{
	}
}

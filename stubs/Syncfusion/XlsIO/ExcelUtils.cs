// Stand-in for Syncfusion.XlsIO.ExcelUtils, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.XlsIO
{
	public static class ExcelUtils
	{
	}
}

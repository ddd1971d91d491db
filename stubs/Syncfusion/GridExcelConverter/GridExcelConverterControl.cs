// Stand-in for Syncfusion.GridExcelConverter.GridExcelConverterControl, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.GridExcelConverter
{
	public class GridExcelConverterControl
	{
	}
}

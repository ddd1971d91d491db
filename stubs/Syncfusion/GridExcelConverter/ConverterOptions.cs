// Stand-in for Syncfusion.GridExcelConverter.ConverterOptions, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.GridExcelConverter
{
	public enum ConverterOptions
	{
	}
}

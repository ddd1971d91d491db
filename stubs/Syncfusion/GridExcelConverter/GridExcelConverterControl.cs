// Stand-in for Syncfusion.GridExcelConverter.GridExcelConverterControl, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Globalization;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.XlsIO;

namespace Syncfusion.GridExcelConverter
{
	/// <summary>
	/// Copies a grid's cells into a worksheet.
	/// </summary>
	public class GridExcelConverterControl
	{
		/// <summary>
		/// Writes the header row and every row of model into sheet from cell A1; numbers stay numbers. With
		/// ConverterOptions.RowHeaders the row header column comes first.
		/// </summary>
		public void GridToExcel(GridModel model, IWorksheet sheet, ConverterOptions options)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			if (sheet == null)
			{
				throw new ArgumentNullException("sheet");
			}
			int firstCol = (options & ConverterOptions.RowHeaders) != 0 ? 0 : 1;
			for (int row = 0; row <= model.RowCount; row++)
			{
				for (int col = firstCol; col <= model.ColCount; col++)
				{
					object value = model[row, col].CellValue;
					if (value == null || value is DBNull)
					{
						continue;
					}
					int sheetRow = row + 1;
					int sheetCol = col - firstCol + 1;
					if (IsNumber(value))
					{
						sheet.SetNumber(sheetRow, sheetCol, Convert.ToDouble(value, CultureInfo.InvariantCulture));
					}
					else
					{
						sheet.SetValue(sheetRow, sheetCol, model[row, col].Text);
					}
				}
			}
		}

		private static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}
	}
}

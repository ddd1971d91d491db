// Stand-in for Syncfusion.Windows.Forms.Grid.GridStyleInfo, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Globalization;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// One cell of a grid model: its value and the text shown for it.
	/// </summary>
	public class GridStyleInfo
	{
		/// <summary>
		/// The cell's value; null when empty.
		/// </summary>
		public object CellValue { get; set; }

		/// <summary>
		/// The value as text (current culture); setting it stores the text as the value.
		/// </summary>
		public string Text
		{
			get
			{
				if (CellValue == null || CellValue is DBNull)
				{
					return string.Empty;
				}
				IFormattable formattable = CellValue as IFormattable;
				return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : CellValue.ToString();
			}
			set { CellValue = value; }
		}
	}
}

using System;
using System.Data;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Grid of a sheet showing the rows of a table; a context change it raises leaves its own table alone.
	/// </summary>
	public class AppGrid : Syncfusion.Windows.Forms.Grid.GridControlBase, IBindable
	{
		/// <summary>
		/// The table whose rows the grid shows.
		/// </summary>
		public string TableName { get; set; }

		/// <summary>
		/// None: the grid shows every field.
		/// </summary>
		public string FieldName
		{
			get { return null; }
		}

		/// <summary>
		/// Shows the table's records in the order of its default view: a header row of field names, then one
		/// numbered row per record.
		/// </summary>
		public void ShowRows(DataTable table)
		{
			DataView view = table.DefaultView;
			Model.RowCount = view.Count;
			Model.ColCount = table.Columns.Count;
			for (int col = 0; col < table.Columns.Count; col++)
			{
				Model[0, col + 1].Text = table.Columns[col].ColumnName;
				for (int row = 0; row < view.Count; row++)
				{
					Model[row + 1, 0].CellValue = row + 1;
					Model[row + 1, col + 1].CellValue = view[row][col];
				}
			}
			Invalidate();
		}
	}
}

// Stand-in for Syncfusion.Windows.Forms.Grid.GridModel, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// The data behind a grid: RowCount rows by ColCount columns of cells, indexed from 1; row 0 holds the column
	/// headers and column 0 the row headers.
	/// </summary>
	public class GridModel
	{
		private readonly Dictionary<long, GridStyleInfo> cells = new Dictionary<long, GridStyleInfo>();
		private int rowCount;
		private int colCount;

		/// <summary>
		/// Number of rows, not counting the header row.
		/// </summary>
		public int RowCount
		{
			get { return rowCount; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				rowCount = value;
				RemoveCellsOutside();
			}
		}

		/// <summary>
		/// Number of columns, not counting the header column.
		/// </summary>
		public int ColCount
		{
			get { return colCount; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				colCount = value;
				RemoveCellsOutside();
			}
		}

		/// <summary>
		/// The cell at rowIndex (0..RowCount) and colIndex (0..ColCount).
		/// </summary>
		public GridStyleInfo this[int rowIndex, int colIndex]
		{
			get
			{
				if (rowIndex < 0 || rowIndex > rowCount)
				{
					throw new ArgumentOutOfRangeException("rowIndex");
				}
				if (colIndex < 0 || colIndex > colCount)
				{
					throw new ArgumentOutOfRangeException("colIndex");
				}
				long key = Key(rowIndex, colIndex);
				GridStyleInfo cell;
				if (!cells.TryGetValue(key, out cell))
				{
					cell = new GridStyleInfo();
					cells.Add(key, cell);
				}
				return cell;
			}
		}

		private static long Key(int rowIndex, int colIndex)
		{
			return ((long)rowIndex << 32) | (uint)colIndex;
		}

		private void RemoveCellsOutside()
		{
			List<long> outside = new List<long>();
			foreach (long key in cells.Keys)
			{
				if ((int)(key >> 32) > rowCount || (int)(key & 0xFFFFFFFF) > colCount)
				{
					outside.Add(key);
				}
			}
			foreach (long key in outside)
			{
				cells.Remove(key);
			}
		}
	}
}

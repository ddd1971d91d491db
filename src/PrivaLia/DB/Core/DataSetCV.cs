using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The framework's data set: forms data, context and search results, sent to and from the server.
	/// It keeps a current row per table (the first row until a position is set); positions stay on this side of the wire.
	/// A current row stays current while rows before it come and go; once it is gone, the row at its position (or the last) is.
	/// </summary>
	[Serializable]
	public class DataSetCV : DataSet
	{
		[NonSerialized]
		private Dictionary<string, int> positions;

		[NonSerialized]
		private Dictionary<string, DataRow> currentRows;

		/// <summary>Creates an empty data set.</summary>
		public DataSetCV()
		{
		}

		/// <summary>Creates an empty data set with a name.</summary>
		public DataSetCV(string dataSetName)
			: base(dataSetName)
		{
		}

		/// <summary>Restores the data set after it crossed the remoting wire.</summary>
		protected DataSetCV(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		private Dictionary<string, int> Positions
		{
			get { return positions ?? (positions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)); }
		}

		private Dictionary<string, DataRow> CurrentRows
		{
			get { return currentRows ?? (currentRows = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase)); }
		}

		/// <summary>Makes the row at position the table's current row.</summary>
		public void SetPosition(string tableName, int position)
		{
			if (string.IsNullOrEmpty(tableName) || !Tables.Contains(tableName))
			{
				throw new ArgumentException(string.Format("Unknown table {0}.", tableName), "tableName");
			}
			DataTable table = Tables[tableName];
			if (position < 0 || position >= table.Rows.Count)
			{
				throw new ArgumentOutOfRangeException("position");
			}
			Positions[table.TableName] = position;
			CurrentRows[table.TableName] = table.Rows[position];
		}

		/// <summary>The table's current row; null when the table is empty, unknown or the row is deleted.</summary>
		public DataRow GetCurrentRow(string tableName)
		{
			if (string.IsNullOrEmpty(tableName) || !Tables.Contains(tableName))
			{
				return null;
			}
			DataTable table = Tables[tableName];
			DataRow row;
			if (!CurrentRows.TryGetValue(table.TableName, out row) || row.Table != table || row.RowState == DataRowState.Detached)
			{
				int position;
				Positions.TryGetValue(table.TableName, out position);
				row = table.Rows.Count > 0 ? table.Rows[Math.Min(position, table.Rows.Count - 1)] : null;
			}
			return row == null || row.RowState == DataRowState.Deleted ? null : row;
		}

		/// <summary>
		/// A data set holding a copy of each table's current row (the tables' structure, no other
		/// rows): the context a bookmark keeps and later drives sheets back to.
		/// </summary>
		public DataSetCV CreateContextDS()
		{
			DataSetCV context = new DataSetCV(DataSetName);
			foreach (DataTable table in Tables)
			{
				DataRow row = GetCurrentRow(table.TableName);
				if (row == null)
				{
					continue;
				}
				DataTable copy = table.Clone();
				copy.ImportRow(row);
				copy.AcceptChanges();
				context.Tables.Add(copy);
			}
			return context;
		}
	}
}

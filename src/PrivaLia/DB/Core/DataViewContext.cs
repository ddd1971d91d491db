using System;
using System.Data;
using System.Globalization;
using System.Text;
using PrivaLia.DB.TableStructure;
using PrivaLia.Utility;
using PrivaLia.Utility.Tracing;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A view onto a data set and its current rows. Expressions, rules and sheets read and write
	/// field values through it.
	/// </summary>
	public class DataViewContext
	{
		private readonly DataSetCV dataSet;
		private TableSynchOrder tableSynchOrder = new TableSynchOrder();

		/// <summary>A view onto the data set.</summary>
		public DataViewContext(DataSetCV dataSet)
		{
			if (dataSet == null)
			{
				throw new ArgumentNullException("dataSet");
			}
			this.dataSet = dataSet;
		}

		/// <summary>The data viewed.</summary>
		public DataSetCV DataSet
		{
			get { return dataSet; }
		}

		/// <summary>The view's tables, parents before children.</summary>
		public TableSynchOrder TableSynchOrder
		{
			get { return tableSynchOrder; }
			set { tableSynchOrder = value ?? new TableSynchOrder(); }
		}

		/// <summary>The sheet the view belongs to; null for a view of no sheet.</summary>
		public string SheetName { get; set; }

		/// <summary>The binder of the sheet.</summary>
		public string BinderName { get; set; }

		/// <summary>The sheet's category (its rights id).</summary>
		public long SheetCategory { get; set; }

		/// <summary>True when the view shows every record of its primary table, not only the current one.</summary>
		public bool ShowAllPrimaryRecords { get; set; }

		/// <summary>The expression being evaluated in this context (its node in the expression stack); null when none.</summary>
		public TreeNode<IStackTraceable> ExpressionNode { get; set; }

		/// <summary>The name of the expression being evaluated; null when none.</summary>
		public string ExpressionName { get; set; }

		/// <summary>The table's current row; null when the table is empty or unknown.</summary>
		public DataRow GetCurrentRow(string tableName)
		{
			return dataSet.GetCurrentRow(tableName);
		}

		/// <summary>The field's value in the current row; null when there is no row or the value is DBNull.</summary>
		public object DBGet(string tableName, string fieldName)
		{
			DataRow row = GetCurrentRow(tableName);
			if (row == null)
			{
				return null;
			}
			object value = row[fieldName];
			return value == DBNull.Value ? null : value;
		}

		/// <summary>The field's value in the current row as text (current culture); empty when there is none.</summary>
		public string DBGetStr(string tableName, string fieldName)
		{
			return Convert.ToString(DBGet(tableName, fieldName), CultureInfo.CurrentCulture);
		}

		/// <summary>Sets the field in the table's current row (null stores DBNull); throws when the table has no row.</summary>
		public void DBSet(string tableName, string fieldName, object value)
		{
			DataRow row = GetCurrentRow(tableName);
			if (row == null)
			{
				throw new InvalidOperationException(string.Format("Table {0} has no current row.", tableName));
			}
			row[fieldName] = value ?? DBNull.Value;
		}

		/// <summary>The lookup table of that name in the data (its rows read from the server on first use when the data is the
		/// client's data store); null when the data has no such table.</summary>
		public DataTable GetLookupTable(string lookupTableName)
		{
			DataTable table = !string.IsNullOrEmpty(lookupTableName) && dataSet.Tables.Contains(lookupTableName) ? dataSet.Tables[lookupTableName] : null;
			PrivaLia.AppEngine.Runtime.CVEngine engine = PrivaLia.AppEngine.Runtime.CVEngine.Instance;
			if (table != null && table.Rows.Count == 0 && engine != null && engine.DataEngine.FormsDS == dataSet)
			{
				engine.DataEngine.FillData(lookupTableName, string.Empty);
			}
			return table;
		}

		/// <summary>The current rows as a context data set (see DataSetCV.CreateContextDS).</summary>
		public DataSetCV CreateContextDS()
		{
			return dataSet.CreateContextDS();
		}

		/// <summary>The current rows as text for the trace: one line per table with its field values.</summary>
		public string TraceOutput(TraceDetailLevel level)
		{
			StringBuilder output = new StringBuilder();
			foreach (DataTable table in dataSet.Tables)
			{
				DataRow row = GetCurrentRow(table.TableName);
				if (row == null)
				{
					continue;
				}
				output.Append(table.TableName).Append(':');
				foreach (DataColumn column in table.Columns)
				{
					output.AppendFormat(" {0}={1}", column.ColumnName, Convert.ToString(row[column], CultureInfo.CurrentCulture));
				}
				output.AppendLine();
			}
			return output.ToString();
		}
	}
}

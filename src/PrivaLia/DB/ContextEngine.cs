using System;
using System.Data;
using System.Globalization;
using PrivaLia.DB.Core;
using PrivaLia.DB.Transaction;

namespace PrivaLia.DB
{
	/// <summary>
	/// Moves the data context: finds the rows a context names and tells the sheets to show them.
	/// </summary>
	public class ContextEngine
	{
		private readonly DataEngine dataEngine;

		/// <summary>The context engine over the data engine's FormsDS.</summary>
		public ContextEngine(DataEngine dataEngine)
		{
			if (dataEngine == null)
			{
				throw new ArgumentNullException("dataEngine");
			}
			this.dataEngine = dataEngine;
		}

		/// <summary>Raised when the context changed; sheets move to its rows.</summary>
		public event EventHandler<ContextChangedEventArgs> ContextChangedEvent;

		/// <summary>Moves to the context; rows missing from FormsDS are fetched first.</summary>
		public void NotifyContextChanged(DataSetCV contextDS, object invokingObject)
		{
			NotifyContextChanged(contextDS, invokingObject, null, true, true);
		}

		/// <summary>Moves to the context; with fetchMissingRows, rows missing from FormsDS are fetched first.</summary>
		public void NotifyContextChanged(DataSetCV contextDS, object invokingObject, bool fetchMissingRows)
		{
			NotifyContextChanged(contextDS, invokingObject, null, fetchMissingRows, true);
		}

		/// <summary>
		/// Moves to the context starting from contextTableName; with fetchMissingRows, rows missing
		/// from FormsDS are fetched first, before returning when synchronous.
		/// </summary>
		public void NotifyContextChanged(DataSetCV contextDS, object invokingObject, string contextTableName, bool fetchMissingRows, bool synchronous)
		{
			if (contextDS == null)
			{
				return;
			}
			foreach (DataTable table in contextDS.Tables)
			{
				DataTable formsTable = dataEngine.FormsDS.Tables[table.TableName];
				foreach (DataRow row in table.Rows)
				{
					if (fetchMissingRows && formsTable != null && formsTable.PrimaryKey.Length == 1 && FindRow(formsTable, row) == null)
					{
						string key = formsTable.PrimaryKey[0].ColumnName;
						dataEngine.FillData(table.TableName, key, row[key]);
					}
				}
			}
			MoveTo(contextDS);
			EventHandler<ContextChangedEventArgs> handler = ContextChangedEvent;
			if (handler != null)
			{
				handler(this, new ContextChangedEventArgs(contextDS, invokingObject, contextTableName));
			}
		}

		/// <summary>
		/// Makes the first FormsDS row of the table whose field has that value (compared as text, case
		/// ignored) current, with its parent rows, and returns the resulting context; null when there
		/// is none and fetchIfMissing is false. With notify the change is announced.
		/// </summary>
		public DataSetCV UpdateRecordPosition(string tableName, string fieldName, string value, bool fetchIfMissing, bool notify)
		{
			DataSetCV formsDS = dataEngine.FormsDS;
			DataRow match = FindRow(tableName, fieldName, value);
			if (match == null && fetchIfMissing)
			{
				dataEngine.FillData(tableName, fieldName, value);
				match = FindRow(tableName, fieldName, value);
			}
			if (match == null)
			{
				return null;
			}
			for (DataRow row = match; row != null; row = GetParentRow(row))
			{
				formsDS.SetPosition(row.Table.TableName, row.Table.Rows.IndexOf(row));
			}
			DataSetCV contextDS = formsDS.CreateContextDS();
			if (notify)
			{
				NotifyContextChanged(contextDS, this, tableName, false, true);
			}
			return contextDS;
		}

		private DataRow FindRow(string tableName, string fieldName, string value)
		{
			DataSetCV formsDS = dataEngine.FormsDS;
			DataRow match = null;
			if (formsDS.Tables.Contains(tableName) && formsDS.Tables[tableName].Columns.Contains(fieldName))
			{
				foreach (DataRow row in formsDS.Tables[tableName].Rows)
				{
					if (row.RowState != DataRowState.Deleted &&
						string.Equals(Convert.ToString(row[fieldName], CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase))
					{
						match = row;
						break;
					}
				}
			}
			return match;
		}

		private static DataRow GetParentRow(DataRow row)
		{
			foreach (DataRelation relation in row.Table.ParentRelations)
			{
				DataRow parent = row.GetParentRow(relation);
				if (parent != null)
				{
					return parent;
				}
			}
			return null;
		}

		private void MoveTo(DataSetCV contextDS)
		{
			DataSetCV formsDS = dataEngine.FormsDS;
			foreach (DataTable table in contextDS.Tables)
			{
				if (table.Rows.Count == 0 || !formsDS.Tables.Contains(table.TableName))
				{
					continue;
				}
				DataRow row = FindRow(formsDS.Tables[table.TableName], table.Rows[0]);
				if (row != null)
				{
					formsDS.SetPosition(row.Table.TableName, row.Table.Rows.IndexOf(row));
				}
			}
		}

		internal static DataRow FindRow(DataTable formsTable, DataRow contextRow)
		{
			DataColumn[] primaryKey = formsTable.PrimaryKey;
			if (primaryKey.Length == 0)
			{
				return null;
			}
			object[] key = new object[primaryKey.Length];
			for (int i = 0; i < key.Length; i++)
			{
				key[i] = contextRow[primaryKey[i].ColumnName];
			}
			return formsTable.Rows.Find(key);
		}
	}
}

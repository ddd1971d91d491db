using System;
using System.Data;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUIWinForm.SheetComponents
{
	/// <summary>
	/// Puts a sheet's context on the records of a context data set (a bookmark's saved records).
	/// </summary>
	public class ContextManager
	{
		private readonly DataViewContext sheetContext;
		private readonly DataSetCV contextDS;
		private readonly string filter;
		private readonly bool synchronizeAllTables;
		private readonly bool raiseContextChanges;

		/// <summary>
		/// Prepares the synchronization of the sheet's context with the data set; synchronizeAllTables
		/// moves every table of the data set, otherwise only its first one.
		/// </summary>
		public ContextManager(DataViewContext sheetContext, DataSetCV contextDS, string filter, bool synchronizeAllTables, bool raiseContextChanges)
		{
			if (sheetContext == null)
			{
				throw new ArgumentNullException("sheetContext");
			}
			this.sheetContext = sheetContext;
			this.contextDS = contextDS;
			this.filter = filter;
			this.synchronizeAllTables = synchronizeAllTables;
			this.raiseContextChanges = raiseContextChanges;
		}

		/// <summary>
		/// Makes the context data set's rows the current rows of the sheet's context, reading a record
		/// that is not loaded from the server (tables without a primary key, and records no longer
		/// stored, are left where they are).
		/// </summary>
		public void StartSynch()
		{
			if (contextDS == null)
			{
				return;
			}
			DataSetCV data = sheetContext.DataSet;
			foreach (DataTable contextTable in contextDS.Tables)
			{
				if (contextTable.Rows.Count > 0 && data.Tables.Contains(contextTable.TableName) &&
					data.Tables[contextTable.TableName].PrimaryKey.Length > 0)
				{
					DataTable table = data.Tables[contextTable.TableName];
					DataRow row = FindRow(table, contextTable.Rows[0]);
					if (row == null && table.PrimaryKey.Length == 1 && contextTable.Columns.Contains(table.PrimaryKey[0].ColumnName))
					{
						// The record is not loaded: it is read from the server by its key.
						string key = table.PrimaryKey[0].ColumnName;
						CVEngine.Instance.DataEngine.FillData(table.TableName, key, contextTable.Rows[0][key]);
						row = FindRow(table, contextTable.Rows[0]);
					}
					if (row != null)
					{
						data.SetPosition(table.TableName, table.Rows.IndexOf(row));
					}
				}
				if (!synchronizeAllTables)
				{
					break;
				}
			}
		}

		private static DataRow FindRow(DataTable table, DataRow contextRow)
		{
			DataColumn[] primaryKey = table.PrimaryKey;
			if (primaryKey.Length == 0)
			{
				return null;
			}
			object[] key = new object[primaryKey.Length];
			for (int i = 0; i < key.Length; i++)
			{
				if (!contextRow.Table.Columns.Contains(primaryKey[i].ColumnName))
				{
					return null;
				}
				key[i] = contextRow[primaryKey[i].ColumnName];
			}
			return table.Rows.Find(key);
		}
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using PrivaLia.DB.Core;
using PrivaLia.DB.SearchEngine;

namespace PrivaLia.DB.Transaction
{
	/// <summary>
	/// The client's data store (FormsDS) and its exchanges with the server: fill, search, commit.
	/// Progress and completion are reported through events.
	/// </summary>
	public class DataEngine
	{
		private readonly DataSetCV formsDS = new DataSetCV("FormsDS");

		/// <summary>Raised when the pending data changes (Clear: nothing pending any more).</summary>
		public event EventHandler<PendingDataEventArgs> UpdatePendingDataEvent;

		/// <summary>Raised when the server refused part of a commit.</summary>
		public event EventHandler<CommitErrorEventArgs> CommitErrorEvent;

		/// <summary>Raised when a commit ends.</summary>
		public event EventHandler CommitDataCompleteEvent;

		/// <summary>Raised when a fill ends.</summary>
		public event EventHandler FillDataCompleteEvent;

		/// <summary>Raised when a search ends.</summary>
		public event EventHandler FillSearchDataCompleteEvent;

		/// <summary>Raised as a commit progresses (percent done).</summary>
		public event ProgressChangedEventHandler CommitDataProgressChangedEvent;

		/// <summary>Raised as a fill progresses (percent done).</summary>
		public event ProgressChangedEventHandler FillDataProgressChangedEvent;

		/// <summary>Raised as a search progresses (percent done).</summary>
		public event ProgressChangedEventHandler FillSearchDataProgressChangedEvent;

		/// <summary>Creates the data store; a row that changes in it raises UpdatePendingDataEvent.</summary>
		public DataEngine()
		{
			formsDS.Tables.CollectionChanged += (sender, e) =>
			{
				DataTable table = e.Element as DataTable;
				if (e.Action == CollectionChangeAction.Add && table != null)
				{
					table.RowChanged += OnRowChanged;
					table.RowDeleted += OnRowChanged;
				}
			};
		}

		/// <summary>The data the sheets show and edit.</summary>
		public DataSetCV FormsDS
		{
			get { return formsDS; }
		}

		/// <summary>The file FormsDS is cached in between sessions; null when it is not cached.</summary>
		public string CacheFilePath { get; set; }

		/// <summary>True when FormsDS holds changes not yet committed.</summary>
		public bool HasPendingData
		{
			get { return formsDS.HasChanges(); }
		}

		/// <summary>The changes not yet committed; null when there are none.</summary>
		public DataSetCV GetPendingData()
		{
			DataSet changes = formsDS.GetChanges();
			if (changes == null)
			{
				return null;
			}
			DataSetCV pending = new DataSetCV(formsDS.DataSetName);
			pending.Merge(changes);
			return pending;
		}

		/// <summary>Empties FormsDS, pending changes included; with clearCachedData the cached copy (CacheFilePath) is deleted too.</summary>
		public void ClearData(bool clearCachedData)
		{
			formsDS.Clear();
			formsDS.AcceptChanges();
			if (clearCachedData && !string.IsNullOrEmpty(CacheFilePath))
			{
				foreach (string path in new[] { CacheFilePath, CacheFilePath + ".xsd" })
				{
					if (File.Exists(path))
					{
						File.Delete(path);
					}
				}
			}
			OnUpdatePendingData(new PendingDataEventArgs(true));
		}

		/// <summary>Discards the changes not yet committed.</summary>
		public void RejectChanges()
		{
			formsDS.RejectChanges();
			OnUpdatePendingData(new PendingDataEventArgs(true));
		}

		/// <summary>Writes FormsDS, pending changes included, to CacheFilePath (XML diffgram, schema beside it).</summary>
		public void CacheData()
		{
			string cacheFilePath = CacheFilePath;
			if (string.IsNullOrEmpty(cacheFilePath))
			{
				throw new InvalidOperationException("No cache file is set.");
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(cacheFilePath)));
			formsDS.WriteXmlSchema(cacheFilePath + ".xsd");
			formsDS.WriteXml(cacheFilePath, XmlWriteMode.DiffGram);
		}

		/// <summary>Replaces FormsDS with the copy CacheData wrote; false when there is none.</summary>
		public bool LoadCachedData()
		{
			string cacheFilePath = CacheFilePath;
			if (string.IsNullOrEmpty(cacheFilePath) || !File.Exists(cacheFilePath) || !File.Exists(cacheFilePath + ".xsd"))
			{
				return false;
			}
			formsDS.Clear();
			formsDS.Relations.Clear();
			foreach (DataTable table in formsDS.Tables)
			{
				for (int i = table.Constraints.Count - 1; i >= 0; i--)
				{
					if (table.Constraints[i] is ForeignKeyConstraint)
					{
						table.Constraints.RemoveAt(i);
					}
				}
			}
			foreach (DataTable table in formsDS.Tables)
			{
				table.Constraints.Clear();
			}
			formsDS.Tables.Clear();
			formsDS.ReadXmlSchema(cacheFilePath + ".xsd");
			formsDS.ReadXml(cacheFilePath, XmlReadMode.DiffGram);
			OnUpdatePendingData(new PendingDataEventArgs(!formsDS.HasChanges()));
			return true;
		}

		/// <summary>Fills the table's rows matching the SQL condition into FormsDS; rows already there are refreshed,
		/// their pending changes kept.</summary>
		public void FillData(string tableName, string whereClause)
		{
			ProgressChangedEventHandler progress = FillDataProgressChangedEvent;
			if (progress != null)
			{
				progress(this, new ProgressChangedEventArgs(0, tableName));
			}
			DataSet rows = PrivaLia.AppEngine.Runtime.CVEngine.Instance.FillData(tableName, whereClause);
			MergeServerRows(rows);
			EventHandler complete = FillDataCompleteEvent;
			if (complete != null)
			{
				complete(this, EventArgs.Empty);
			}
		}

		/// <summary>Fills the table's rows whose field has the value into FormsDS (the value goes to the server as
		/// a search criterion, not inside SQL).</summary>
		public void FillData(string tableName, string fieldName, object value)
		{
			DBSearch search = new DBSearch(tableName) { TableName = tableName, RetrieveAllData = true };
			search.Criteria.Add(new SearchCriterion(tableName, fieldName, "=", Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
			FillSearchData(search, true);
		}

		/// <summary>Runs the search on the server and fills its results into FormsDS; rows already there are
		/// refreshed, their pending changes kept. Returns the rows found.</summary>
		public DataSet FillSearchData(DBSearch search, bool blanksAllowedInSql)
		{
			ProgressChangedEventHandler progress = FillSearchDataProgressChangedEvent;
			if (progress != null)
			{
				progress(this, new ProgressChangedEventArgs(0, search.Name));
			}
			DataSet rows = PrivaLia.AppEngine.Runtime.CVEngine.Instance.FillSearchData(search, blanksAllowedInSql);
			MergeServerRows(rows);
			EventHandler complete = FillSearchDataCompleteEvent;
			if (complete != null)
			{
				complete(this, EventArgs.Empty);
			}
			return rows;
		}

		/// <summary>Takes the server's rows into FormsDS: the rows already there take the server's values, those
		/// with pending changes keep them over the server's.</summary>
		private void MergeServerRows(DataSet rows)
		{
			rows.AcceptChanges();
			List<DataRow> unchanged = new List<DataRow>();
			foreach (DataTable table in formsDS.Tables)
			{
				unchanged.AddRange(table.Select(null, null, DataViewRowState.Unchanged));
			}
			// The merge leaves every row already there Modified (under Mono even when equal), with its own
			// values as current ones: those that had no changes go back to the server's.
			formsDS.Merge(rows, true, MissingSchemaAction.Ignore);
			unchanged.ForEach(row => row.RejectChanges());
		}

		/// <summary>Sends the pending changes to the server and takes in its answer: stored rows get the server's
		/// values (new keys) and are no longer pending; refused rows stay pending with their RowError and are
		/// reported through CommitErrorEvent. Every commit waits for the answer (synchronous or not), so that
		/// no edit made meanwhile is taken for stored.</summary>
		public void CommitData(bool synchronous)
		{
			DataSet changes = formsDS.GetChanges();
			if (changes != null)
			{
				ProgressChangedEventHandler progress = CommitDataProgressChangedEvent;
				if (progress != null)
				{
					progress(this, new ProgressChangedEventArgs(0, null));
				}
				DataSet stored = PrivaLia.AppEngine.Runtime.CVEngine.Instance.CommitData(changes);
				CommitErrorMap errors = new CommitErrorMap();
				formsDS.EnforceConstraints = false;
				try
				{
					foreach (DataTable storedTable in stored.Tables)
					{
						// Returned rows keep the sent order: pair them with the pending rows by position.
						List<DataRow> sent = PendingRows(formsDS.Tables[storedTable.TableName]);
						List<DataRow> answers = PendingRows(storedTable);
						for (int i = 0; i < answers.Count; i++)
						{
							TakeAnswer(sent[i], answers[i], errors);
						}
					}
				}
				finally
				{
					formsDS.EnforceConstraints = true;
				}
				OnUpdatePendingData(new PendingDataEventArgs(!formsDS.HasChanges()));
				EventHandler<CommitErrorEventArgs> onErrors = CommitErrorEvent;
				if (errors.Count > 0 && onErrors != null)
				{
					onErrors(this, new CommitErrorEventArgs(errors));
				}
			}
			EventHandler complete = CommitDataCompleteEvent;
			if (complete != null)
			{
				complete(this, EventArgs.Empty);
			}
		}

		/// <summary>The key of the row as text (its original key when deleted).</summary>
		public static string RecordKey(DataRow row)
		{
			DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
			List<string> key = new List<string>();
			foreach (DataColumn column in row.Table.PrimaryKey)
			{
				key.Add(Convert.ToString(row[column, version], System.Globalization.CultureInfo.InvariantCulture));
			}
			return string.Join(", ", key.ToArray());
		}

		private static List<DataRow> PendingRows(DataTable table)
		{
			List<DataRow> rows = new List<DataRow>();
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState != DataRowState.Unchanged)
				{
					rows.Add(row);
				}
			}
			return rows;
		}

		private static void TakeAnswer(DataRow row, DataRow answer, CommitErrorMap errors)
		{
			if (answer.HasErrors)
			{
				row.RowError = answer.RowError;
				errors.Add(row.Table.TableName, RecordKey(row), answer.RowError);
				return;
			}
			row.ClearErrors();
			if (row.RowState != DataRowState.Deleted)
			{
				foreach (DataColumn column in answer.Table.Columns)
				{
					if (row.Table.Columns.Contains(column.ColumnName) && row.Table.Columns[column.ColumnName].Expression.Length == 0)
					{
						row[column.ColumnName] = answer[column];
					}
				}
			}
			row.AcceptChanges();
		}

		private void OnRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Rows read from the server arrive unchanged; an accepted row is reported by the commit that accepts it.
			if (e.Action != DataRowAction.Commit && (e.Row.RowState != DataRowState.Unchanged || e.Action == DataRowAction.Rollback))
			{
				OnUpdatePendingData(new PendingDataEventArgs(!formsDS.HasChanges()));
			}
		}

		/// <summary>Raises UpdatePendingDataEvent.</summary>
		protected virtual void OnUpdatePendingData(PendingDataEventArgs args)
		{
			EventHandler<PendingDataEventArgs> handler = UpdatePendingDataEvent;
			if (handler != null)
			{
				handler(this, args);
			}
		}
	}
}

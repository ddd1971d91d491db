using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using PrivaLia.DB.Core;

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
			rows.AcceptChanges();
			formsDS.Merge(rows, true, MissingSchemaAction.Ignore);
			EventHandler complete = FillDataCompleteEvent;
			if (complete != null)
			{
				complete(this, EventArgs.Empty);
			}
		}

		/// <summary>Runs the search on the server and fills its results into FormsDS (in the background).</summary>
		public void FillSearchData(DBSearch search, bool blanksAllowedInSql)
		{
			throw new NotImplementedException();
		}

		/// <summary>Sends the pending changes to the server; synchronous waits for the answer.</summary>
		public void CommitData(bool synchronous)
		{
			throw new NotImplementedException();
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

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PrivaLia.DB.Schema;
using PrivaLia.DB.TableStructure;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The tables of a view as a tree: the root table and, for each table, its parent in the schema.
	/// Sent to the server to say which related rows a document or report draws on.
	/// </summary>
	[Serializable]
	public class TableGraph
	{
		private readonly List<string> tables = new List<string>();
		private readonly Dictionary<string, string> parents = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly string rootTable;
		private readonly bool showAllPrimaryRecords;

		/// <summary>
		/// Builds the graph of the tables in synchOrder, rooted at rootTable (the first table when
		/// null). A table's parent is its schema parent when that table is in the graph.
		/// </summary>
		public TableGraph(TableSynchOrder synchOrder, string rootTable, bool showAllPrimaryRecords)
		{
			if (synchOrder != null)
			{
				foreach (string table in synchOrder)
				{
					if (!string.IsNullOrEmpty(table) && !tables.Contains(table))
					{
						tables.Add(table);
					}
				}
			}
			this.rootTable = rootTable ?? (tables.Count > 0 ? tables[0] : null);
			this.showAllPrimaryRecords = showAllPrimaryRecords;
			foreach (string table in tables)
			{
				string parent = SchemaManager.Schema.GetParentTableName(table);
				if (!string.IsNullOrEmpty(parent) && tables.Contains(parent))
				{
					parents[table] = parent;
				}
			}
		}

		/// <summary>The table at the top of the graph.</summary>
		public string RootTable
		{
			get { return rootTable; }
		}

		/// <summary>True when every record of the root table is wanted, not only the current one.</summary>
		public bool ShowAllPrimaryRecords
		{
			get { return showAllPrimaryRecords; }
		}

		/// <summary>The tables, parents before children.</summary>
		public ReadOnlyCollection<string> Tables
		{
			get { return tables.AsReadOnly(); }
		}

		/// <summary>The table's parent in the graph; null for the root and for unrelated tables.</summary>
		public string GetParentTable(string tableName)
		{
			string parent;
			return tableName != null && parents.TryGetValue(tableName, out parent) ? parent : null;
		}

		/// <summary>The tables whose parent in the graph is tableName.</summary>
		public List<string> GetChildTables(string tableName)
		{
			List<string> children = new List<string>();
			foreach (string table in tables)
			{
				if (string.Equals(GetParentTable(table), tableName, StringComparison.OrdinalIgnoreCase))
				{
					children.Add(table);
				}
			}
			return children;
		}
	}
}

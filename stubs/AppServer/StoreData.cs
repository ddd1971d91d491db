// The application server stand-in: answers the data questions from the stored rows. Conditions are
// evaluated with DataTable.Select (no parameters, no joins); a SELECT is read minimally:
// SELECT [TOP n] [columns] FROM table [WHERE condition] [ORDER BY columns]. Also runs searches,
// stores commits (a row changed on the server since it was read is a conflict) and fills templates.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using PrivaLia.DB.Core;
using PrivaLia.DB.SearchEngine;
using PrivaLia.Utility;

namespace PrivaLia.AppServer
{
	public partial class Store
	{
		/// <summary>How many records a search returns unless it retrieves all data.</summary>
		private const int SearchBatchSize = 100;

		/// <summary>The RowError of a row changed or deleted on the server since the client read it.</summary>
		public const string ConflictMessage = "The record was changed by another user since you read it.";

		private static readonly Regex SelectPattern = new Regex(
			@"^\s*SELECT\s+(?:TOP\s+(?<top>\d+)\s+)?(?<columns>.*?)\s*\bFROM\s+(?<table>[\w.\[\]]+)(?:\s+WHERE\s+(?<where>.*?))?(?:\s+ORDER\s+BY\s+(?<order>.*?))?\s*;?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		#region Fill

		/// <summary>
		/// The rows of tableName that sqlCommand selects: a SELECT on that table, a WHERE condition, or
		/// empty for every row. One table named tableName in the answer.
		/// </summary>
		public DataSet Fill(string tableName, string sqlCommand)
		{
			DataTable stored = Table(tableName);
			string condition = (sqlCommand ?? string.Empty).Trim();
			string sort = null;
			int top = int.MaxValue;
			List<string> columns = null;

			// A SELECT names its columns (or *): one without them is refused below.
			Match select = SelectPattern.Match(condition);
			if (select.Success && select.Groups["columns"].Length > 0)
			{
				string from = LastNamePart(select.Groups["table"].Value);
				if (!string.Equals(from, stored.TableName, StringComparison.OrdinalIgnoreCase))
					throw new PrivaLiaException(string.Format("The command reads {0}, not {1}.", from, stored.TableName));
				if (select.Groups["top"].Success)
					top = int.Parse(select.Groups["top"].Value, CultureInfo.InvariantCulture);
				string columnList = select.Groups["columns"].Value.Trim();
				if (columnList.Length > 0 && columnList != "*")
				{
					columns = new List<string>();
					foreach (string column in columnList.Split(','))
						columns.Add(LastNamePart(column));
				}
				condition = select.Groups["where"].Value;
				sort = select.Groups["order"].Success ? select.Groups["order"].Value : null;
			}
			else if (Regex.IsMatch(condition, @"^SELECT\b", RegexOptions.IgnoreCase))
			{
				throw new PrivaLiaException("The application server cannot run this command: " + condition);
			}
			else if (Regex.IsMatch(condition, @"^WHERE\b", RegexOptions.IgnoreCase))
			{
				condition = condition.Substring(5);
			}

			DataRow[] rows = SelectRows(stored, condition, sort);
			DataTable result = CopyStructure(stored, columns);
			for (int i = 0; i < rows.Length && i < top; i++)
				AddCopy(result, rows[i]);
			return Answer("FillData", result);
		}

		/// <summary>
		/// The rows of the table matching the condition (DataTable.Select syntax; SQL's != is read as
		/// &lt;&gt;), sorted; every row for an empty condition.
		/// </summary>
		public DataRow[] SelectRows(DataTable table, string condition, string sort)
		{
			try
			{
				return table.Select(NormalizeCondition(condition), sort ?? string.Empty);
			}
			catch (Exception e)
			{
				if (e is DataException || e is ArgumentException || e is IndexOutOfRangeException)
					throw new PrivaLiaException(string.Format("The condition \"{0}\" cannot be evaluated on {1}: {2}", condition, table.TableName, e.Message));
				throw;
			}
		}

		private static string NormalizeCondition(string condition)
		{
			StringBuilder text = new StringBuilder();
			char quote = '\0';
			condition = (condition ?? string.Empty).Trim().TrimEnd(';');
			for (int i = 0; i < condition.Length; i++)
			{
				char c = condition[i];
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '\'' || c == '#')
				{
					quote = c;
				}
				else if (c == '[')
				{
					quote = ']';
				}
				else if (c == '!' && i + 1 < condition.Length && condition[i + 1] == '=')
				{
					text.Append("<>");
					i++;
					continue;
				}
				text.Append(c);
			}
			return text.ToString();
		}

		private static string LastNamePart(string name)
		{
			string[] parts = name.Trim().Split('.');
			return parts[parts.Length - 1].Trim().TrimStart('[').TrimEnd(']');
		}

		private static DataTable CopyStructure(DataTable stored, List<string> columns)
		{
			DataTable copy = stored.Clone();
			if (columns == null)
				return copy;

			foreach (string column in columns)
			{
				if (!stored.Columns.Contains(column))
					throw new PrivaLiaException(string.Format("{0} has no column {1}.", stored.TableName, column));
			}
			foreach (DataColumn key in stored.PrimaryKey)
			{
				if (!columns.Exists(name => string.Equals(name, key.ColumnName, StringComparison.OrdinalIgnoreCase)))
				{
					copy.PrimaryKey = null;
					copy.Constraints.Clear();
					break;
				}
			}
			for (int i = copy.Columns.Count - 1; i >= 0; i--)
			{
				string name = copy.Columns[i].ColumnName;
				if (!columns.Exists(column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase)))
					copy.Columns.RemoveAt(i);
			}
			return copy;
		}

		private static void AddCopy(DataTable table, DataRow row)
		{
			object[] values = new object[table.Columns.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = row[table.Columns[i].ColumnName];
			table.Rows.Add(values);
		}

		private static DataSet Answer(string name, params DataTable[] tables)
		{
			DataSet answer = new DataSet(name);
			foreach (DataTable table in tables)
				answer.Tables.Add(table);
			answer.AcceptChanges();
			return answer;
		}

		#endregion

		#region Search

		/// <summary>
		/// Runs a search: the records of its table matching the conditions on that table and having
		/// related records that match the conditions on other tables; those related records come in
		/// their own tables. A first batch only, unless the search retrieves all data.
		/// </summary>
		public DataSet Search(DBSearch search, bool blanksAllowedInSql)
		{
			if (search == null)
				throw new PrivaLiaException("No search was given.");
			string mainName = search.TableName;
			if (string.IsNullOrEmpty(mainName) && search.Criteria.Count > 0)
				mainName = search.Criteria[0].TableName;
			DataTable main = Table(mainName);

			// The conditions by table, the search's table first.
			List<DataTable> tables = new List<DataTable> { main };
			Dictionary<DataTable, List<string>> conditions = new Dictionary<DataTable, List<string>> { { main, new List<string>() } };
			foreach (SearchCriterion criterion in search.Criteria)
			{
				DataTable table = Table(string.IsNullOrEmpty(criterion.TableName) ? main.TableName : criterion.TableName);
				if (!conditions.ContainsKey(table))
				{
					tables.Add(table);
					conditions[table] = new List<string>();
				}
				string condition = CriterionCondition(table, criterion, blanksAllowedInSql);
				if (condition != null)
					conditions[table].Add(condition);
			}

			List<DataRow> mainRows = new List<DataRow>(SelectRows(main, string.Join(" AND ", conditions[main].ToArray()), null));
			Dictionary<DataTable, HashSet<DataRow>> matches = new Dictionary<DataTable, HashSet<DataRow>>();
			for (int t = 1; t < tables.Count; t++)
			{
				DataTable table = tables[t];
				HashSet<DataRow> matching = new HashSet<DataRow>(SelectRows(table, string.Join(" AND ", conditions[table].ToArray()), null));
				matches[table] = matching;
				if (RelationBetween(main, table) != null)
					mainRows.RemoveAll(row => !RelatedRows(row, table).Exists(matching.Contains));
			}
			if (!search.RetrieveAllData && mainRows.Count > SearchBatchSize)
				mainRows.RemoveRange(SearchBatchSize, mainRows.Count - SearchBatchSize);

			List<DataTable> answer = new List<DataTable>();
			DataTable mainResult = CopyStructure(main, null);
			foreach (DataRow row in mainRows)
				AddCopy(mainResult, row);
			answer.Add(mainResult);
			for (int t = 1; t < tables.Count; t++)
			{
				DataTable table = tables[t];
				DataTable result = CopyStructure(table, null);
				IEnumerable<DataRow> candidates = RelationBetween(main, table) != null ? RelatedRowsOf(mainRows, table) : (IEnumerable<DataRow>)matches[table];
				HashSet<DataRow> added = new HashSet<DataRow>();
				foreach (DataRow row in candidates)
				{
					if (matches[table].Contains(row) && added.Add(row))
						AddCopy(result, row);
				}
				answer.Add(result);
			}
			return Answer("SearchData", answer.ToArray());
		}

		/// <summary>
		/// The DataTable.Select condition of a search criterion; null for a blank criterion that is left out.
		/// </summary>
		private static string CriterionCondition(DataTable table, SearchCriterion criterion, bool blanksAllowedInSql)
		{
			if (string.IsNullOrEmpty(criterion.FieldName) || !table.Columns.Contains(criterion.FieldName))
				throw new PrivaLiaException(string.Format("{0} has no field {1}.", table.TableName, criterion.FieldName));
			DataColumn column = table.Columns[criterion.FieldName];
			string field = "[" + column.ColumnName.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
			string operation = (criterion.Operation ?? "=").Trim().ToLowerInvariant();

			if (operation == "is null" || operation == "is not null")
				return field + " " + operation.ToUpperInvariant();
			if (string.IsNullOrEmpty(criterion.Value))
			{
				if (!blanksAllowedInSql)
					return null;
				return column.DataType == typeof(string) ? string.Format("({0} IS NULL OR {0} = '')", field) : field + " IS NULL";
			}

			switch (operation)
			{
				case "=":
				case "<>":
				case "<":
				case "<=":
				case ">":
				case ">=":
					return field + " " + operation + " " + Literal(column, criterion.Value, criterion);
				case "!=":
					return field + " <> " + Literal(column, criterion.Value, criterion);
				case "like":
				case "not like":
					return field + " " + operation.ToUpperInvariant() + " '" + EscapeLike(criterion.Value) + "'";
				default:
					throw new PrivaLiaException(string.Format("The search operation \"{0}\" is not known.", criterion.Operation));
			}
		}

		/// <summary>A value as a DataTable.Select literal of the column's type.</summary>
		private static string Literal(DataColumn column, string value, SearchCriterion criterion)
		{
			Type type = column.DataType;
			try
			{
				if (type == typeof(DateTime))
					return "#" + DateTime.Parse(value, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
				if (type == typeof(bool))
					return bool.Parse(value) ? "true" : "false";
				if (type.IsPrimitive || type == typeof(decimal))
					return Convert.ToString(Convert.ChangeType(value, type, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				throw new PrivaLiaException(string.Format("\"{0}\" is not a value for {1}.{2}.", value, criterion.TableName, criterion.FieldName));
			}
			catch (OverflowException)
			{
				throw new PrivaLiaException(string.Format("\"{0}\" is not a value for {1}.{2}.", value, criterion.TableName, criterion.FieldName));
			}
			return "'" + value.Replace("'", "''") + "'";
		}

		/// <summary>A LIKE pattern: quotes doubled, brackets escaped; * and % stay wildcards.</summary>
		private static string EscapeLike(string value)
		{
			StringBuilder text = new StringBuilder();
			foreach (char c in value)
			{
				if (c == '[' || c == ']')
					text.Append('[').Append(c).Append(']');
				else if (c == '\'')
					text.Append("''");
				else
					text.Append(c);
			}
			return text.ToString();
		}

		private static DataRelation RelationBetween(DataTable a, DataTable b)
		{
			foreach (DataRelation relation in a.ChildRelations)
			{
				if (relation.ChildTable == b)
					return relation;
			}
			foreach (DataRelation relation in a.ParentRelations)
			{
				if (relation.ParentTable == b)
					return relation;
			}
			return null;
		}

		private static List<DataRow> RelatedRows(DataRow row, DataTable table)
		{
			DataRelation relation = RelationBetween(row.Table, table);
			if (relation == null)
				return new List<DataRow>();
			return new List<DataRow>(relation.ParentTable == row.Table ? row.GetChildRows(relation) : row.GetParentRows(relation));
		}

		private static List<DataRow> RelatedRowsOf(List<DataRow> rows, DataTable table)
		{
			List<DataRow> related = new List<DataRow>();
			foreach (DataRow row in rows)
				related.AddRange(RelatedRows(row, table));
			return related;
		}

		#endregion

		#region Commit

		/// <summary>
		/// Stores the added, modified and deleted rows of changes (parents before children; deletions
		/// children first). Rows come back in the same tables and order with their states as sent,
		/// holding the values as stored (server-assigned keys filled in, also in the children that
		/// refer to them); a rejected row carries a RowError (ConflictMessage when the stored row
		/// changed since it was read).
		/// </summary>
		public DataSet Commit(DataSet changes)
		{
			if (changes == null)
				throw new PrivaLiaException("No changes were given.");
			foreach (DataTable table in changes.Tables)
			{
				Table(table.TableName);
				foreach (DataColumn column in table.Columns)
					column.ReadOnly = false;
			}
			changes.EnforceConstraints = false;

			List<DataTable> order = TablesParentsFirst();
			int stored = 0;
			foreach (DataTable table in order)
			{
				if (!changes.Tables.Contains(table.TableName))
					continue;
				foreach (DataRow row in changes.Tables[table.TableName].Rows)
				{
					if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
						stored += StoreRow(table, row) ? 1 : 0;
				}
			}
			for (int i = order.Count - 1; i >= 0; i--)
			{
				if (!changes.Tables.Contains(order[i].TableName))
					continue;
				foreach (DataRow row in changes.Tables[order[i].TableName].Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						stored += StoreRow(order[i], row) ? 1 : 0;
				}
			}

			data.AcceptChanges();
			if (stored > 0)
				SaveData();
			return changes;
		}

		/// <summary>Stores one changed row; false (and a RowError on the row) when it is rejected.</summary>
		private bool StoreRow(DataTable table, DataRow row)
		{
			DataRow storedRow = null;
			try
			{
				if (row.RowState == DataRowState.Added)
				{
					storedRow = table.NewRow();
					CopyValues(row, DataRowVersion.Current, storedRow);
					DataColumn serverKey = table.PrimaryKey.Length == 1 && table.PrimaryKey[0].AutoIncrement ? table.PrimaryKey[0] : null;
					if (serverKey != null)
						storedRow[serverKey] = NextKey(serverKey);
					table.Rows.Add(storedRow);
					CheckParents(storedRow);
					if (serverKey != null)
						ReplaceKeyInChildren(row.Table.DataSet, serverKey, row[serverKey.ColumnName], storedRow[serverKey]);
				}
				else
				{
					storedRow = table.Rows.Find(OriginalKey(table, row));
					if (storedRow == null || !SameValues(storedRow, row))
					{
						storedRow = null;
						throw new PrivaLiaException(ConflictMessage);
					}
					if (row.RowState == DataRowState.Deleted)
					{
						foreach (DataRelation relation in table.ChildRelations)
						{
							if (storedRow.GetChildRows(relation).Length > 0)
								throw new PrivaLiaException(string.Format("The record still has records in {0}.", relation.ChildTable.TableName));
						}
						storedRow.Delete();
						return true;
					}
					storedRow.BeginEdit();
					CopyValues(row, DataRowVersion.Current, storedRow);
					storedRow.EndEdit();
					CheckParents(storedRow);
				}

				foreach (DataColumn column in row.Table.Columns)
				{
					if (table.Columns.Contains(column.ColumnName))
						row[column] = ToType(storedRow[column.ColumnName], column.DataType);
				}
				row.RowError = string.Empty;
				return true;
			}
			catch (Exception e)
			{
				if (!(e is PrivaLiaException || e is DataException || e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException))
					throw;
				if (storedRow != null && storedRow.RowState != DataRowState.Detached)
				{
					storedRow.CancelEdit();
					storedRow.RejectChanges();
				}
				row.RowError = e.Message;
				return false;
			}
		}

		/// <summary>The stored tables, every parent before its children.</summary>
		private List<DataTable> TablesParentsFirst()
		{
			List<DataTable> order = new List<DataTable>();
			while (order.Count < data.Tables.Count)
			{
				int before = order.Count;
				foreach (DataTable table in data.Tables)
				{
					if (order.Contains(table))
						continue;
					bool parentsPlaced = true;
					foreach (DataRelation relation in table.ParentRelations)
						parentsPlaced &= relation.ParentTable == table || order.Contains(relation.ParentTable);
					if (parentsPlaced)
						order.Add(table);
				}
				if (order.Count == before)
					throw new PrivaLiaException("The stored tables refer to each other in a circle.");
			}
			return order;
		}

		private static object[] OriginalKey(DataTable table, DataRow row)
		{
			if (table.PrimaryKey.Length == 0)
				throw new PrivaLiaException(string.Format("{0} has no primary key; its records cannot be changed.", table.TableName));
			object[] key = new object[table.PrimaryKey.Length];
			for (int i = 0; i < key.Length; i++)
				key[i] = ToType(row[table.PrimaryKey[i].ColumnName, DataRowVersion.Original], table.PrimaryKey[i].DataType);
			return key;
		}

		/// <summary>True when the stored row still holds the values the client read (its original values).</summary>
		private static bool SameValues(DataRow storedRow, DataRow row)
		{
			foreach (DataColumn column in row.Table.Columns)
			{
				if (storedRow.Table.Columns.Contains(column.ColumnName) &&
					!SameValue(storedRow[column.ColumnName], row[column, DataRowVersion.Original]))
					return false;
			}
			return true;
		}

		private static bool SameValue(object a, object b)
		{
			if (a == null || a is DBNull)
				return b == null || b is DBNull;
			if (b == null || b is DBNull)
				return false;
			return a.Equals(b) || string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.Ordinal);
		}

		private static void CopyValues(DataRow from, DataRowVersion version, DataRow to)
		{
			foreach (DataColumn column in to.Table.Columns)
			{
				if (from.Table.Columns.Contains(column.ColumnName) && column.Expression.Length == 0)
					to[column] = ToType(from[column.ColumnName, version], column.DataType);
			}
		}

		private static object ToType(object value, Type type)
		{
			if (value == null || value is DBNull)
				return DBNull.Value;
			return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		private static object NextKey(DataColumn key)
		{
			object max = key.Table.Compute("MAX([" + key.ColumnName + "])", string.Empty);
			long next = max is DBNull ? Math.Max(key.AutoIncrementSeed, 1) : Convert.ToInt64(max, CultureInfo.InvariantCulture) + Math.Max(key.AutoIncrementStep, 1);
			return Convert.ChangeType(next, key.DataType, CultureInfo.InvariantCulture);
		}

		private static void CheckParents(DataRow storedRow)
		{
			foreach (DataRelation relation in storedRow.Table.ParentRelations)
			{
				bool hasValues = true;
				foreach (DataColumn column in relation.ChildColumns)
					hasValues &= !(storedRow[column] is DBNull);
				if (hasValues && storedRow.GetParentRow(relation) == null)
					throw new PrivaLiaException(string.Format("There is no {0} record for this {1} record.", relation.ParentTable.TableName, storedRow.Table.TableName));
			}
		}

		/// <summary>Gives the children in changes that refer to a new parent's temporary key the stored key.</summary>
		private void ReplaceKeyInChildren(DataSet changes, DataColumn key, object oldKey, object newKey)
		{
			foreach (DataRelation relation in key.Table.ChildRelations)
			{
				if (relation.ParentColumns.Length != 1 || relation.ParentColumns[0] != key || !changes.Tables.Contains(relation.ChildTable.TableName))
					continue;
				string childColumn = relation.ChildColumns[0].ColumnName;
				foreach (DataRow child in changes.Tables[relation.ChildTable.TableName].Rows)
				{
					if (child.RowState != DataRowState.Deleted && SameValue(child[childColumn], oldKey))
						child[childColumn] = ToType(newKey, child.Table.Columns[childColumn].DataType);
				}
			}
		}

		#endregion

		#region Files and templates

		/// <summary>The full path of a file of the store's Files folder; throws when the path leads outside it.</summary>
		public string FilePath(string relativePath)
		{
			string files = Path.GetFullPath(PathOf("Files")) + Path.DirectorySeparatorChar;
			string relative = (relativePath ?? string.Empty).Replace('\\', '/').TrimStart('/');
			string path = Path.GetFullPath(Path.Combine(files, relative.Replace('/', Path.DirectorySeparatorChar)));
			if (!path.StartsWith(files, StringComparison.Ordinal))
				throw new PrivaLiaException("The file " + relativePath + " is outside the application server's file store.");
			return path;
		}

		/// <summary>
		/// The template fileName (in Files/) with every [[Table.Field]] (and [[Field]] of tableName)
		/// replaced by the value of the first tableName record matching where, or of its related record
		/// in the graph's tables. Text templates (.rtf, .txt, .htm, .html, .xml) and .docx are filled.
		/// </summary>
		public SerializableFile FillTemplate(string fileName, TableGraph graph, string tableName, string where)
		{
			string path = FilePath(fileName);
			if (!File.Exists(path))
				throw new PrivaLiaException("The application server has no template " + fileName + ".");
			DataRow[] rows = SelectRows(Table(tableName), where, null);
			if (rows.Length == 0)
				throw new PrivaLiaException(string.Format("No {0} record matches {1}.", tableName, where));

			Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			List<DataRow> visited = new List<DataRow> { rows[0] };
			for (int i = 0; i < visited.Count; i++)
			{
				DataRow row = visited[i];
				foreach (DataColumn column in row.Table.Columns)
				{
					values[row.Table.TableName + "." + column.ColumnName] = row[column];
					if (i == 0)
						values[column.ColumnName] = row[column];
				}
				foreach (string other in graph == null ? new string[0] : (IEnumerable<string>)graph.Tables)
				{
					if (!data.Tables.Contains(other) || visited.Exists(r => r.Table.TableName == other))
						continue;
					List<DataRow> related = RelatedRows(row, data.Tables[other]);
					if (related.Count > 0)
						visited.Add(related[0]);
				}
			}

			string extension = Path.GetExtension(path).ToLowerInvariant();
			SerializableFile file = new SerializableFile();
			file.FileName = Path.GetFileName(path);
			if (extension == ".docx")
			{
				using (MemoryStream stream = new MemoryStream())
				{
					byte[] template = File.ReadAllBytes(path);
					stream.Write(template, 0, template.Length);
					using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Update, true))
					{
						foreach (ZipArchiveEntry entry in new List<ZipArchiveEntry>(archive.Entries))
						{
							if (!entry.FullName.StartsWith("word/", StringComparison.Ordinal) || !entry.FullName.EndsWith(".xml", StringComparison.Ordinal))
								continue;
							string text;
							using (StreamReader reader = new StreamReader(entry.Open()))
								text = reader.ReadToEnd();
							string filled = FillPlaceholders(text, values, ".xml");
							if (filled == text)
								continue;
							string name = entry.FullName;
							entry.Delete();
							using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
								writer.Write(filled);
						}
					}
					file.Data = stream.ToArray();
				}
			}
			else if (extension == ".rtf" || extension == ".txt" || extension == ".htm" || extension == ".html" || extension == ".xml")
			{
				file.Data = Encoding.UTF8.GetBytes(FillPlaceholders(File.ReadAllText(path), values, extension));
			}
			else
			{
				throw new PrivaLiaException("The application server cannot fill a template of type " + extension + ".");
			}
			return file;
		}

		private static string FillPlaceholders(string text, Dictionary<string, object> values, string extension)
		{
			return Regex.Replace(text, @"\[\[([\w.]+)\]\]", match =>
			{
				object value;
				if (!values.TryGetValue(match.Groups[1].Value, out value))
					return match.Value;
				string plain = value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
				if (extension == ".rtf")
				{
					StringBuilder rtf = new StringBuilder();
					foreach (char c in plain)
					{
						if (c == '\\' || c == '{' || c == '}')
							rtf.Append('\\').Append(c);
						else if (c == '\n')
							rtf.Append("\\par ");
						else if (c > 127)
							rtf.Append("\\u").Append((int)(short)c).Append('?');
						else if (c != '\r')
							rtf.Append(c);
					}
					return rtf.ToString();
				}
				return extension == ".txt" ? plain : SecurityElement.Escape(plain);
			});
		}

		#endregion
	}
}

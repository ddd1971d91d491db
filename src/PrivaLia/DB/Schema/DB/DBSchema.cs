using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using PrivaLia.AppSpec.DB;

namespace PrivaLia.DB.Schema.DB
{
	/// <summary>
	/// The database schema, held as a data set of empty tables: columns with their types, relations
	/// (a relation to a lookup table is a lookup, any other gives the child's parent), and extended
	/// properties "Description" (tables, columns), "TableType" = Lookup (tables; also any table whose
	/// name starts with "Lookup") and "AttributeField" = true (columns).
	/// </summary>
	[Serializable]
	public class DBSchema
	{
		private const string DescriptionProperty = "Description";
		private const string TableTypeProperty = "TableType";
		private const string AttributeFieldProperty = "AttributeField";

		private readonly DataSet schemaDataSet;

		/// <summary>An empty schema (no tables known).</summary>
		public DBSchema()
			: this(new DataSet("Schema"))
		{
		}

		/// <summary>The schema described by the data set's tables and relations.</summary>
		public DBSchema(DataSet schemaDataSet)
		{
			this.schemaDataSet = schemaDataSet ?? new DataSet("Schema");
		}

		/// <summary>The tables and relations.</summary>
		public DataSet SchemaDataSet
		{
			get { return schemaDataSet; }
		}

		/// <summary>When the server last changed the schema.</summary>
		public DateTime TimeStamp { get; set; }

		/// <summary>True when the schema has the table.</summary>
		public bool TableExists(string tableName)
		{
			return GetTable(tableName) != null;
		}

		/// <summary>The field's data type; null when the table or field is unknown.</summary>
		public Type GetType(string tableName, string fieldName)
		{
			DataColumn column = GetColumn(tableName, fieldName);
			return column == null ? null : column.DataType;
		}

		/// <summary>The table's description; null when it has none.</summary>
		public string GetTableDescription(string tableName)
		{
			DataTable table = GetTable(tableName);
			return table == null ? null : table.ExtendedProperties[DescriptionProperty] as string;
		}

		/// <summary>The field's description (or caption, when it differs from the name); null when none.</summary>
		public string GetFieldDescription(string tableName, string fieldName)
		{
			DataColumn column = GetColumn(tableName, fieldName);
			if (column == null)
			{
				return null;
			}
			string description = column.ExtendedProperties[DescriptionProperty] as string;
			if (string.IsNullOrEmpty(description) && column.Caption != column.ColumnName)
			{
				description = column.Caption;
			}
			return description;
		}

		/// <summary>Data or Lookup; 0 for an unknown table.</summary>
		public TableTypes GetTableType(string tableName)
		{
			DataTable table = GetTable(tableName);
			if (table == null)
			{
				return 0;
			}
			string type = table.ExtendedProperties[TableTypeProperty] as string;
			if (!string.IsNullOrEmpty(type))
			{
				return string.Equals(type, TableTypes.Lookup.ToString(), StringComparison.OrdinalIgnoreCase) ? TableTypes.Lookup : TableTypes.Data;
			}
			return table.TableName.StartsWith(TableTypes.Lookup.ToString(), StringComparison.OrdinalIgnoreCase) ? TableTypes.Lookup : TableTypes.Data;
		}

		/// <summary>The names of the tables of the given types, in schema order.</summary>
		public StringCollection GetTableNames(TableTypes tableTypes)
		{
			StringCollection names = new StringCollection();
			foreach (DataTable table in schemaDataSet.Tables)
			{
				if ((GetTableType(table.TableName) & tableTypes) != 0)
				{
					names.Add(table.TableName);
				}
			}
			return names;
		}

		/// <summary>The parent (non-lookup) table of the table; null for a top table.</summary>
		public string GetParentTableName(string tableName)
		{
			DataTable table = GetTable(tableName);
			if (table == null)
			{
				return null;
			}
			foreach (DataRelation relation in table.ParentRelations)
			{
				if (GetTableType(relation.ParentTable.TableName) != TableTypes.Lookup)
				{
					return relation.ParentTable.TableName;
				}
			}
			return null;
		}

		/// <summary>The relation from the field to the lookup table it takes its values from; null when it has none.</summary>
		public DataRelation GetLookupTableRelation(TableFieldSpec tableField)
		{
			DataTable table = tableField == null ? null : GetTable(tableField.TableName);
			if (table == null)
			{
				return null;
			}
			foreach (DataRelation relation in table.ParentRelations)
			{
				if (GetTableType(relation.ParentTable.TableName) != TableTypes.Lookup)
				{
					continue;
				}
				foreach (DataColumn column in relation.ChildColumns)
				{
					if (string.Equals(column.ColumnName, tableField.FieldName, StringComparison.OrdinalIgnoreCase))
					{
						return relation;
					}
				}
			}
			return null;
		}

		/// <summary>The table's attribute fields, in schema order or sorted by name.</summary>
		public StringCollection GetAttributeFieldNames(string tableName, bool sorted)
		{
			List<string> names = new List<string>();
			DataTable table = GetTable(tableName);
			if (table != null)
			{
				foreach (DataColumn column in table.Columns)
				{
					object flag = column.ExtendedProperties[AttributeFieldProperty];
					if (flag != null && string.Equals(flag.ToString(), bool.TrueString, StringComparison.OrdinalIgnoreCase))
					{
						names.Add(column.ColumnName);
					}
				}
			}
			if (sorted)
			{
				names.Sort(StringComparer.OrdinalIgnoreCase);
			}
			StringCollection result = new StringCollection();
			result.AddRange(names.ToArray());
			return result;
		}

		private DataTable GetTable(string tableName)
		{
			return string.IsNullOrEmpty(tableName) || !schemaDataSet.Tables.Contains(tableName) ? null : schemaDataSet.Tables[tableName];
		}

		private DataColumn GetColumn(string tableName, string fieldName)
		{
			DataTable table = GetTable(tableName);
			return table == null || string.IsNullOrEmpty(fieldName) || !table.Columns.Contains(fieldName) ? null : table.Columns[fieldName];
		}
	}
}

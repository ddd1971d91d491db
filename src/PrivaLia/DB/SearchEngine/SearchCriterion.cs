using System;

namespace PrivaLia.DB.SearchEngine
{
	/// <summary>
	/// One condition of a search: a table field compared with a value.
	/// </summary>
	[Serializable]
	public class SearchCriterion
	{
		/// <summary>An empty condition.</summary>
		public SearchCriterion()
		{
		}

		/// <summary>The condition "table.field operation value".</summary>
		public SearchCriterion(string tableName, string fieldName, string operation, string value)
		{
			TableName = tableName;
			FieldName = fieldName;
			Operation = operation;
			Value = value;
		}

		/// <summary>The table searched.</summary>
		public string TableName { get; set; }

		/// <summary>The field compared.</summary>
		public string FieldName { get; set; }

		/// <summary>The comparison, e.g. "=", "&lt;", "like".</summary>
		public string Operation { get; set; }

		/// <summary>The value compared with, as text.</summary>
		public string Value { get; set; }

		/// <summary>"Table.Field operation value".</summary>
		public override string ToString()
		{
			return string.Format("{0}.{1} {2} {3}", TableName, FieldName, Operation, Value).TrimEnd();
		}
	}
}

using System;

namespace PrivaLia.AppSpec.DB
{
	/// <summary>
	/// A table field named in a specification.
	/// </summary>
	[Serializable]
	public class TableFieldSpec
	{
		/// <summary>An empty table field.</summary>
		public TableFieldSpec()
		{
		}

		/// <summary>The field of the table.</summary>
		public TableFieldSpec(string tableName, string fieldName)
		{
			TableName = tableName;
			FieldName = fieldName;
		}

		/// <summary>The table.</summary>
		public string TableName { get; set; }

		/// <summary>The field.</summary>
		public string FieldName { get; set; }

		/// <summary>"Table.Field" (the field alone when there is no table).</summary>
		public string TableFieldName
		{
			get { return string.IsNullOrEmpty(TableName) ? FieldName : string.Format("{0}.{1}", TableName, FieldName); }
		}

		/// <summary>The table field name.</summary>
		public override string ToString()
		{
			return TableFieldName ?? string.Empty;
		}
	}
}

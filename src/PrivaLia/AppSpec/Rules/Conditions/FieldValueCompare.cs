using System;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// One field comparison of a multi-field condition.
	/// </summary>
	[Serializable]
	public class FieldValueCompare
	{
		/// <summary>An empty comparison (for deserialization).</summary>
		public FieldValueCompare()
		{
		}

		/// <summary>The field compared with the value.</summary>
		public FieldValueCompare(TableFieldSpec field, DataSourceIdentifier compareToValue)
		{
			Field = field;
			CompareToValue = compareToValue;
		}

		/// <summary>The field compared.</summary>
		public TableFieldSpec Field { get; set; }

		/// <summary>The value compared with.</summary>
		public DataSourceIdentifier CompareToValue { get; set; }

		/// <summary>The comparison: 1 less, 2 less or equal, 4 greater or equal, 5 greater, 6 not equal, other equal.</summary>
		public int Operation { get; set; }
	}
}

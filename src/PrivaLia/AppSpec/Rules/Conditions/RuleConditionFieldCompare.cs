using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// A field compared with a value.
	/// </summary>
	[Serializable]
	public class RuleConditionFieldCompare : RuleConditionSpec
	{
		/// <summary>The field compared.</summary>
		public TableFieldSpec SourceField { get; set; }

		/// <summary>The comparison: 1 less, 2 less or equal, 4 greater or equal, 5 greater, 6 not equal, other equal.</summary>
		public int Operation { get; set; }

		/// <summary>The value compared with.</summary>
		public DataSourceIdentifier CompareToValue { get; set; }
	}
}

using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Adds to a field's value.
	/// </summary>
	[Serializable]
	public class AddToValueOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The field changed.</summary>
		public TableFieldSpec TargetField { get; set; }

		/// <summary>The value used.</summary>
		public DataSourceIdentifier SourceDataIdentifier { get; set; }
	}
}

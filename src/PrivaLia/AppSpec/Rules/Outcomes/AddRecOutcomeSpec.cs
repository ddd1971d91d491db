using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Adds a record.
	/// </summary>
	[Serializable]
	public class AddRecOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The table.</summary>
		public string TableName { get; set; }

		/// <summary>The values used.</summary>
		public DataSourceIdentifier SourceDataIdentifier { get; set; }

		/// <summary>How the record is checked against existing ones.</summary>
		public ContextualDuplicationFilter ContextualDuplicationFilter { get; set; }
	}
}

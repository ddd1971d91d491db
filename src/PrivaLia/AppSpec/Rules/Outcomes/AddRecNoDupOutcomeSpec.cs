using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Adds a record unless a matching one exists.
	/// </summary>
	[Serializable]
	public class AddRecNoDupOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The table.</summary>
		public string TableName { get; set; }

		/// <summary>The values used.</summary>
		public DataSourceIdentifier SourceDataIdentifier { get; set; }
	}
}

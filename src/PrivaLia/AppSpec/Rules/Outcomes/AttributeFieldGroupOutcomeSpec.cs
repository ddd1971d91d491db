using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Applies a table's attribute field group.
	/// </summary>
	[Serializable]
	public class AttributeFieldGroupOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The table.</summary>
		public string TableName { get; set; }
	}
}

using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule setting up a sheet's attribute field groups.
	/// </summary>
	[Serializable]
	public class AttributeFieldGroupRuleSpec : RuleSpec
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public AttributeFieldGroupRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public AttributeFieldGroupRuleSpec(RuleType ruleType, string sheetName)
			: base(ruleType)
		{
			SheetName = sheetName;
		}

		/// <summary>The sheet.</summary>
		public string SheetName { get; set; }
	}
}

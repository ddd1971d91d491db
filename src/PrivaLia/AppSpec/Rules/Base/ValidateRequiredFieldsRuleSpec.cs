using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule checking a sheet's required fields.
	/// </summary>
	[Serializable]
	public class ValidateRequiredFieldsRuleSpec : RuleSpec
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public ValidateRequiredFieldsRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public ValidateRequiredFieldsRuleSpec(RuleType ruleType, string sheetName)
			: base(ruleType)
		{
			SheetName = sheetName;
		}

		/// <summary>The sheet.</summary>
		public string SheetName { get; set; }
	}
}

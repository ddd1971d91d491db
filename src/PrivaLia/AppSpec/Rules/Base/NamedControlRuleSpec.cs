using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule run for a control of a sheet.
	/// </summary>
	[Serializable]
	public class NamedControlRuleSpec : RuleSpec
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public NamedControlRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public NamedControlRuleSpec(RuleType ruleType, string sheetName, string controlName)
			: base(ruleType)
		{
			SheetName = sheetName;
			ControlName = controlName;
		}

		/// <summary>The sheet.</summary>
		public string SheetName { get; set; }

		/// <summary>The control.</summary>
		public string ControlName { get; set; }
	}
}

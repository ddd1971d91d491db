using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A condition rules test; shared by name between rules.
	/// </summary>
	[Serializable]
	public class RuleConditionSpec : AppObject
	{
		/// <summary>An unnamed condition.</summary>
		public RuleConditionSpec()
			: base(AppSpecCategory.RuleCondition)
		{
		}

		/// <summary>The name shown for the condition.</summary>
		public string ConditionName { get; set; }
	}
}

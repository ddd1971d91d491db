using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// An outcome rules apply; shared by name between rules.
	/// </summary>
	[Serializable]
	public class RuleOutcomeSpec : AppObject
	{
		/// <summary>An unnamed outcome.</summary>
		public RuleOutcomeSpec()
			: base(AppSpecCategory.RuleOutcome)
		{
		}

		/// <summary>The name shown for the outcome.</summary>
		public string OutcomeName { get; set; }
	}
}

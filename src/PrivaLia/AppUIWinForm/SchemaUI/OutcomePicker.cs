using System.Collections.Generic;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing existing rule outcomes to add to a rule.
	/// </summary>
	public class OutcomePicker : SpecPicker<RuleOutcomeSpec>
	{
		/// <summary>
		/// Creates the dialog over the rules engine's outcomes, for the rule.
		/// </summary>
		public OutcomePicker(RuleSpec ruleSpec)
			: base(ruleSpec != null ? "Existing Outcomes for " + ruleSpec : "Existing Outcomes", CVEngine.Instance.RulesEngine.OutcomeSpecs, "OutcomeName")
		{
		}

		/// <summary>
		/// The chosen outcomes.
		/// </summary>
		public List<RuleOutcomeSpec> RuleOutcomeSpecs
		{
			get { return ChosenSpecs; }
		}
	}
}

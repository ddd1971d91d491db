using System.Collections.Generic;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing existing rule conditions to reuse in a rule.
	/// </summary>
	public class ConditionPicker : SpecPicker<RuleConditionSpec>
	{
		/// <summary>
		/// Creates the dialog over the rules engine's conditions.
		/// </summary>
		public ConditionPicker()
			: base("Existing Conditions", CVEngine.Instance.RulesEngine.ConditionSpecs, "ConditionName")
		{
		}

		/// <summary>
		/// The chosen conditions.
		/// </summary>
		public List<RuleConditionSpec> RuleConditionSpecs
		{
			get { return ChosenSpecs; }
		}
	}
}

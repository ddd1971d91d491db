using System;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// When a rule breakpoint stops the engine.
	/// </summary>
	public enum BreakpointMoment
	{
		/// <summary>Before the rule's conditions are evaluated.</summary>
		BeforeRuleIsEvaluated,
		/// <summary>After the rule was evaluated.</summary>
		AfterRuleIsEvaluated,
	}
}

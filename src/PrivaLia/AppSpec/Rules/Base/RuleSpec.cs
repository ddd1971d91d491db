using System;
using System.Collections.Generic;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule: when it runs (RuleType), the conditions it tests and the outcomes it applies (by name).
	/// </summary>
	[Serializable]
	public class RuleSpec : AppObject
	{
		private readonly List<string> conditionNames = new List<string>();
		private readonly List<string> outcomeNames = new List<string>();

		/// <summary>An unnamed rule.</summary>
		public RuleSpec()
			: base(AppSpecCategory.Rule)
		{
		}

		/// <summary>A rule of the type.</summary>
		public RuleSpec(RuleType ruleType)
			: this()
		{
			RuleType = ruleType;
		}

		/// <summary>The names of the rule's conditions, in evaluation order.</summary>
		public List<string> ConditionNames
		{
			get { return conditionNames; }
		}

		/// <summary>The names of the rule's outcomes, in order.</summary>
		public List<string> OutcomeNames
		{
			get { return outcomeNames; }
		}

		/// <summary>When the rule runs.</summary>
		public RuleType RuleType { get; set; }

		/// <summary>True when the engine stops in the debugger before it evaluates the rule.</summary>
		public bool Breakpoint { get; set; }
	}
}

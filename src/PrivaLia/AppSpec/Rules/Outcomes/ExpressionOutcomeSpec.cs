using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Runs an expression.
	/// </summary>
	[Serializable]
	public class ExpressionOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The expression.</summary>
		public string ExpressionName { get; set; }

		/// <summary>The expression's category.</summary>
		public string ExpressionCategory { get; set; }

		/// <summary>True when the expression's context becomes the rule's context.</summary>
		public virtual bool UseContextFromOutcome
		{
			get { return false; }
		}
	}
}

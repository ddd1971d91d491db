using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// A condition that is an expression's result.
	/// </summary>
	[Serializable]
	public class RuleConditionExpression : RuleConditionSpec
	{
		/// <summary>The expression.</summary>
		public string ExpressionName { get; set; }

		/// <summary>The expression's category.</summary>
		public string ExpressionCategory { get; set; }

		/// <summary>True when the expression's context becomes the rule's context.</summary>
		public virtual bool UseContextFromCondition
		{
			get { return false; }
		}
	}
}

using System;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// An expression condition whose context becomes the rule's context.
	/// </summary>
	[Serializable]
	public class RuleConditionEstablishContext : RuleConditionExpression
	{
		/// <summary>Always true.</summary>
		public override bool UseContextFromCondition
		{
			get { return true; }
		}
	}
}

using System;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Runs an expression whose context becomes the rule's context.
	/// </summary>
	[Serializable]
	public class EstablishContextOutcomeSpec : ExpressionOutcomeSpec
	{
		/// <summary>Always true.</summary>
		public override bool UseContextFromOutcome
		{
			get { return true; }
		}
	}
}

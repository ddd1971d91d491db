using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Shows a message.
	/// </summary>
	[Serializable]
	public class MessageBoxOutcome : RuleOutcomeSpec
	{
	}
}

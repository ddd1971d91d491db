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
		/// <summary>The message shown.</summary>
		public string Message { get; set; }
	}
}

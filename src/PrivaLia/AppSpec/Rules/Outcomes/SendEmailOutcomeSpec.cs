using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB.Identifiers;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Sends an e-mail.
	/// </summary>
	[Serializable]
	public class SendEmailOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>Where the message comes from.</summary>
		public DataSourceIdentifier EmailSource { get; set; }
	}
}

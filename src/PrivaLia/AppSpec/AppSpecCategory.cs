using System;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// The kinds of application objects the server keeps.
	/// </summary>
	public enum AppSpecCategory
	{
		/// <summary>A rule (RuleSpec).</summary>
		Rule,
		/// <summary>A rule condition (RuleConditionSpec).</summary>
		RuleCondition,
		/// <summary>A rule outcome (RuleOutcomeSpec).</summary>
		RuleOutcome,
		/// <summary>A report (ReportSpec).</summary>
		Report,
		/// <summary>A database view (ViewSpec).</summary>
		View,
		/// <summary>A server task (TaskInfoSpec).</summary>
		TaskInfo,
		/// <summary>A logging set-up (LoggingSpec).</summary>
		Logging,
		/// <summary>A map reference (MapReferenceSpec).</summary>
		MapReference
	}
}

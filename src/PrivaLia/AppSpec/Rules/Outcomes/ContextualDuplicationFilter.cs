using System;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// How an added record is checked against existing ones.
	/// </summary>
	public enum ContextualDuplicationFilter
	{
		/// <summary>No check: the record is always added.</summary>
		SkipDuplicationCheck
	}
}

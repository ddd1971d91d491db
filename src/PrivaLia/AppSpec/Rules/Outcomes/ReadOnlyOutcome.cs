using PrivaLia.AppSpec.Rules.Base;
using System;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	public class ReadOnlyOutcome : RuleOutcomeSpec
	{
	}
}

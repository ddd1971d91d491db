using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	public class NamedControlRuleSpec : RuleSpec
	{
	}
}

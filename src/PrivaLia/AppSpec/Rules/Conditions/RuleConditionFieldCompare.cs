using PrivaLia.AppSpec.Rules.Base;
using System;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	public class RuleConditionFieldCompare : RuleConditionSpec
	{
	}
}

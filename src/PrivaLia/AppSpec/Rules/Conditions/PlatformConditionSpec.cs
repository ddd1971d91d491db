using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// A condition on the platform the rule runs on.
	/// </summary>
	[Serializable]
	public class PlatformConditionSpec : RuleConditionSpec
	{
	}
}

using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// A condition on the user's resource group.
	/// </summary>
	[Serializable]
	public class ResourceGroupConditionSpec : RuleConditionSpec
	{
	}
}

using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// A condition on the user's organisational role.
	/// </summary>
	[Serializable]
	public class OrgRoleConditionSpec : RuleConditionSpec
	{
	}
}

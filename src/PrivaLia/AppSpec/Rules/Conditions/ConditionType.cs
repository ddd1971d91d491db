using System;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	public enum ConditionType
	{
	}
}

using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	public enum RuleType
	{
	}
}

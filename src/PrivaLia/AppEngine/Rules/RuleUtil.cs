using System;

namespace PrivaLia.AppEngine.Rules
{
	public static class RuleUtil
	{
	}
}

using System;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	public enum ContextualDuplicationFilter
	{
	}
}

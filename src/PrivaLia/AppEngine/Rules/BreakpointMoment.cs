using System;

namespace PrivaLia.AppEngine.Rules
{
	public enum BreakpointMoment
	{
	}
}

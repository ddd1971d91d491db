using System;

namespace PrivaLia.AppEngine.Rules
{
	public class RuleBreakpointEventArgs : System.EventArgs
	{
	}
}

using System;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// What makes rules run (an expression, a sheet link, ...): handed to the rules engine, which
	/// initializes it and then invokes the rules it triggers.
	/// </summary>
	[Serializable]
	public class RuleTrigger
	{
	}
}

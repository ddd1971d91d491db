using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Opens a web page.
	/// </summary>
	[Serializable]
	public class WebNavigationOutcomeSpec : RuleOutcomeSpec
	{
	}
}

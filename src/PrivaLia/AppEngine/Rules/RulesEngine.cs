using System;

namespace PrivaLia.AppEngine.Rules
{
	public class RulesEngine
	{
	}
}

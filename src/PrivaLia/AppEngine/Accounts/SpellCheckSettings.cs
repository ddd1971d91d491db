using System;

namespace PrivaLia.AppEngine.Accounts
{
	public class SpellCheckSettings
	{
	}
}

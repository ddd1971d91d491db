using System;

namespace PrivaLia.AppEngine.Accounts
{
	public enum ApplicationErrorAction
	{
	}
}

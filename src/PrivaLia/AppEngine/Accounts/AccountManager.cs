using System;

namespace PrivaLia.AppEngine.Accounts
{
	public static class AccountManager
	{
	}
}

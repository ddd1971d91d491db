using System;

namespace PrivaLia.DB.Core
{
	public class DBNavItem
	{
	}
}

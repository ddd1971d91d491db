using System;

namespace PrivaLia.Application.Navigation
{
	public class CVList : CVNavItem
	{
	}
}

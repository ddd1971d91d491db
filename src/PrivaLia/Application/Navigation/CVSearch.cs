using System;

namespace PrivaLia.Application.Navigation
{
	public class CVSearch : CVNavItem
	{
	}
}

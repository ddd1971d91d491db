using PrivaLia.Application;
using System;

namespace PrivaLia.Application.Navigation
{
	public class CVNavItem : CVApplicationItem
	{
	}
}

using System;

namespace PrivaLia.Application.Navigation
{
	public class CVDocSearch : CVNavItem
	{
	}
}

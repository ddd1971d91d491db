using System;

namespace PrivaLia.AppSpec.Framework
{
	public class SheetNavigation
	{
	}
}

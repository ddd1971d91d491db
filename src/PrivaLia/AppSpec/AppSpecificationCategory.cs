using System;

namespace PrivaLia.AppSpec
{
	public static class AppSpecificationCategory
	{
	}
}

using System;

namespace PrivaLia.Utility
{
	public static class ReflectionUtil
	{
	}
}

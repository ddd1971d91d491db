using System;

namespace PrivaLia.Utility
{
	public static class StringEval
	{
	}
}

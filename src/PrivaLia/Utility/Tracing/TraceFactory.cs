using System;

namespace PrivaLia.Utility.Tracing
{
	public static class TraceFactory
	{
	}
}

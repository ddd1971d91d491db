using System;

namespace PrivaLia.Utility.Instrumentation
{
	public static class InstrumentationUtil
	{
	}
}

using System;

namespace PrivaLia.Utility.Instrumentation
{
	public class TraceSourceSettings
	{
	}
}

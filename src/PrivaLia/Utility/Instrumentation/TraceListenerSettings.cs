using System;

namespace PrivaLia.Utility.Instrumentation
{
	public class TraceListenerSettings
	{
	}
}

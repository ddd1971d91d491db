using System;

namespace PrivaLia.Utility.Tracing
{
	public class TraceConfiguration
	{
	}
}

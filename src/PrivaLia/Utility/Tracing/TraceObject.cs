using System;

namespace PrivaLia.Utility.Tracing
{
	public enum TraceObject
	{
	}
}

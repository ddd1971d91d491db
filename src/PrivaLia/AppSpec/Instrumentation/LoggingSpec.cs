using PrivaLia.AppSpec;
using System;

namespace PrivaLia.AppSpec.Instrumentation
{
	public class LoggingSpec : AppObject
	{
	}
}

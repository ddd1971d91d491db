using System;

namespace PrivaLia.Utility.Instrumentation
{
	public enum PrivaLiaProduct
	{
	}
}

using System;

namespace PrivaLia.AppEngine.Runtime
{
	public class CVCallContext
	{
	}
}

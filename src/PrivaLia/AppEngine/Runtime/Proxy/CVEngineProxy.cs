using PrivaLia.AppEngine.Runtime;
using System;

namespace PrivaLia.AppEngine.Runtime.Proxy
{
	public class CVEngineProxy : CVEngine
	{
	}
}

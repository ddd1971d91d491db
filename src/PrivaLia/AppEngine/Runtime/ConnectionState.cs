using System;

namespace PrivaLia.AppEngine.Runtime
{
	public enum ConnectionState
	{
	}
}

using System;

namespace PrivaLia.AppEngine.Runtime.API
{
	public interface ITestLogger
	{
	}
}

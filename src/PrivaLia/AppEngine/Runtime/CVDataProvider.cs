using System;

namespace PrivaLia.AppEngine.Runtime
{
	public static class CVDataProvider
	{
	}
}

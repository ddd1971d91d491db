using System;

namespace PrivaLia.AppEngine.Runtime.Cache
{
	public enum CacheItemType
	{
	}
}

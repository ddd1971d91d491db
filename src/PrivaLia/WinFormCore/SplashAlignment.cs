using System;

namespace PrivaLia.WinFormCore
{
	public enum SplashAlignment
	{
	}
}

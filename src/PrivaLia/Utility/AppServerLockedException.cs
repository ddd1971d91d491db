using System;

namespace PrivaLia.Utility
{
	public class AppServerLockedException : PrivaLiaException
	{
	}
}

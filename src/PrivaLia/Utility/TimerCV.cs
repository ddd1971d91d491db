using System;

namespace PrivaLia.Utility
{
	public class TimerCV
	{
		protected virtual System.TimeSpan NextRunTimeSpan()
		{
			throw new NotImplementedException();
		}
	}
}

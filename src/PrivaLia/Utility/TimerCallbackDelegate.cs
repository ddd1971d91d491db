using System;

namespace PrivaLia.Utility
{
	public delegate void TimerCallbackDelegate();
}

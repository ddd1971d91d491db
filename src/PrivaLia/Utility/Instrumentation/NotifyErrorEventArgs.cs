using System;

namespace PrivaLia.Utility.Instrumentation
{
	public class NotifyErrorEventArgs : System.EventArgs
	{
	}
}

using System;

namespace PrivaLia.Utility.Tracing
{
	public class TraceEventArgs : System.EventArgs
	{
	}
}

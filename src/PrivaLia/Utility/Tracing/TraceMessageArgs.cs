using System;

namespace PrivaLia.Utility.Tracing
{
	public class TraceMessageArgs : System.EventArgs
	{
	}
}

using System;

namespace PrivaLia.DB.Core
{
	public class PendingDataEventArgs : System.EventArgs
	{
	}
}

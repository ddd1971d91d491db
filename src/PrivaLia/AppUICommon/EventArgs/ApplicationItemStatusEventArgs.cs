using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	public class ApplicationItemStatusEventArgs : System.EventArgs
	{
	}
}

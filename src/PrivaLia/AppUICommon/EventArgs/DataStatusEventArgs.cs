using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	public class DataStatusEventArgs : System.EventArgs
	{
	}
}

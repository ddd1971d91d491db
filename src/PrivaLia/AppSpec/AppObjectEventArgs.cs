using System;

namespace PrivaLia.AppSpec
{
	public class AppObjectEventArgs : System.EventArgs
	{
	}
}

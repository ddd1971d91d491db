using System;

namespace PrivaLia.AppSpec
{
	public class AppObjectCreatedEventArgs : System.EventArgs
	{
	}
}

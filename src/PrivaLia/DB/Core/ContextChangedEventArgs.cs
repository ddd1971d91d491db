using System;

namespace PrivaLia.DB.Core
{
	public class ContextChangedEventArgs : System.EventArgs
	{
	}
}

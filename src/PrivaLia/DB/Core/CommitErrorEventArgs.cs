using System;

namespace PrivaLia.DB.Core
{
	public class CommitErrorEventArgs : System.EventArgs
	{
	}
}

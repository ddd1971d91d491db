using System;

namespace PrivaLia.EventArguments
{
	public class CommitDataEventArgs : System.EventArgs
	{
	}
}

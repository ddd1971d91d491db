using System;

namespace PrivaLia.EventArguments
{
	/// <summary>
	/// Asks for the pending data to be committed.
	/// </summary>
	public class CommitDataEventArgs : System.EventArgs
	{
		/// <summary>True when the commit must finish before the caller goes on.</summary>
		public bool SynchronousCommit { get; set; }
	}
}

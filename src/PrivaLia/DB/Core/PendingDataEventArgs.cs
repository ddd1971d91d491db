using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The pending (uncommitted) data changed.
	/// </summary>
	public class PendingDataEventArgs : System.EventArgs
	{
		private readonly bool clear;

		/// <summary>Describes the change; clear is true when nothing is pending any more.</summary>
		public PendingDataEventArgs(bool clear)
		{
			this.clear = clear;
		}

		/// <summary>True when the pending data was committed or discarded.</summary>
		public bool Clear
		{
			get { return clear; }
		}
	}
}

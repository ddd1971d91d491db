using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	/// <summary>
	/// A message about the state of the data (fetching, committing...).
	/// </summary>
	public class DataStatusEventArgs : System.EventArgs
	{
		private readonly string message;

		/// <summary>
		/// The message.
		/// </summary>
		public DataStatusEventArgs(string message)
		{
			this.message = message;
		}

		/// <summary>
		/// The message.
		/// </summary>
		public string Message
		{
			get { return message; }
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace PrivaLia.Utility
{
	/// <summary>
	/// The application server refuses logons because it is locked (for example during maintenance).
	/// </summary>
	[Serializable]
	public class AppServerLockedException : PrivaLiaException
	{
		/// <summary>
		/// Creates the exception with the default message.
		/// </summary>
		public AppServerLockedException()
		{
		}

		/// <summary>
		/// Creates the exception with a message.
		/// </summary>
		public AppServerLockedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Creates the exception with a message and the exception that caused it.
		/// </summary>
		public AppServerLockedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Restores the exception after it crossed the remoting wire.
		/// </summary>
		protected AppServerLockedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

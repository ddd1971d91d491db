using System;
using System.Runtime.Serialization;

namespace PrivaLia.Utility
{
	/// <summary>
	/// An error reported by the PrivaLia framework or the application server.
	/// </summary>
	[Serializable]
	public class PrivaLiaException : System.Exception
	{
		/// <summary>
		/// Creates the exception with the default message.
		/// </summary>
		public PrivaLiaException()
		{
		}

		/// <summary>
		/// Creates the exception with a message.
		/// </summary>
		public PrivaLiaException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Creates the exception with a message and the exception that caused it.
		/// </summary>
		public PrivaLiaException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Restores the exception after it crossed the remoting wire.
		/// </summary>
		protected PrivaLiaException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

using System;
using System.Runtime.Serialization;

namespace PrivaLia.Utility
{
	/// <summary>
	/// A licence check failed. Deliberately not a PrivaLiaException, so callers can catch the two apart.
	/// </summary>
	[Serializable]
	public class PrivaLiaLicenseException : System.Exception
	{
		/// <summary>
		/// Creates the exception with the default message.
		/// </summary>
		public PrivaLiaLicenseException()
		{
		}

		/// <summary>
		/// Creates the exception with a message.
		/// </summary>
		public PrivaLiaLicenseException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Creates the exception with a message and the exception that caused it.
		/// </summary>
		public PrivaLiaLicenseException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Restores the exception after it crossed the remoting wire.
		/// </summary>
		protected PrivaLiaLicenseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}

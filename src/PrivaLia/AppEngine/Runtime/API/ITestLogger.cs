using System;

namespace PrivaLia.AppEngine.Runtime.API
{
	/// <summary>
	/// Receives the messages of a test run (implemented by the test harness host).
	/// </summary>
	public interface ITestLogger
	{
		/// <summary>
		/// Writes one message of the test run.
		/// </summary>
		void Message(string message);
	}
}

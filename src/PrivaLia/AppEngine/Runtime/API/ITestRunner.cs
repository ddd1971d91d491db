using System;

namespace PrivaLia.AppEngine.Runtime.API
{
	/// <summary>
	/// A test runner loaded from the PrivaLia.TestHarness plug-in.
	/// </summary>
	public interface ITestRunner
	{
		/// <summary>
		/// The logger the runner writes its messages to.
		/// </summary>
		ITestLogger TestLogger { get; set; }

		/// <summary>
		/// Runs every scenario the runner knows.
		/// </summary>
		void RunAllScenarios();

		/// <summary>
		/// Shows the runner's configuration.
		/// </summary>
		void Configure();
	}
}

using System;
using PrivaLia.Application.Reports;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// The desktop's reports manager: makes the application's reports and runs one unattended
	/// (command line /runreport).
	/// </summary>
	public class AppReportsManager : CVReportsManager
	{
		/// <summary>
		/// Runs the report of the class on the filter and prints it, showing the print dialog first
		/// when asked.
		/// </summary>
		public static void RunReportAndPrint(string reportClassName, string filter, bool showPrintDialog)
		{
			if (string.IsNullOrEmpty(reportClassName))
			{
				throw new ArgumentException("A report class name is required.", "reportClassName");
			}
			CVReport report = new AppReportsManager().InstantiateReport(reportClassName);
			if (report == null)
			{
				throw new ArgumentException("No report of class " + reportClassName + ".", "reportClassName");
			}
			// Running the report on the filter's data and printing it is the report engine's work (later pass).
			throw new NotImplementedException();
		}
	}
}

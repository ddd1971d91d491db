using System;
using System.Drawing.Printing;
using System.IO;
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
		/// when asked. Without a printer on this machine the report goes to a PDF file named after it
		/// in the user's documents folder.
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
			Run(report, filter);
			if (PrinterSettings.InstalledPrinters.Count > 0)
			{
				report.Print(showPrintDialog);
			}
			else
			{
				report.OutputAsPDF(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), report.Name + ".pdf"));
			}
		}
	}
}

using System;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppUIWinForm.Reports
{
	/// <summary>
	/// Sheet of a desktop report binder, showing a chart or pivot report defined by a report specification.
	/// </summary>
	public class SSRSReportSheet : Sheet
	{
		private ReportSpec reportSpecification;
		private ReportType reportType;

		/// <summary>
		/// The report's specification.
		/// </summary>
		public ReportSpec ReportSpecification
		{
			get { return reportSpecification; }
			set { reportSpecification = value; }
		}

		/// <summary>
		/// The kind of report (chart or pivot).
		/// </summary>
		public ReportType ReportType
		{
			get { return reportType; }
			set { reportType = value; }
		}

		/// <summary>
		/// Runs the report the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (reportSpecification == null)
			{
				return;
			}
			// Running the report on the server's report service and showing it is the server's work (later pass).
			throw new NotImplementedException();
		}
	}
}

using System;
using PrivaLia.Application.Reports;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Sheet showing one of the application's reports.
	/// </summary>
	public class ReportSheet : Sheet
	{
		private CVReport report;

		/// <summary>
		/// The report shown.
		/// </summary>
		public CVReport Report
		{
			get { return report; }
			set { report = value; }
		}

		/// <summary>
		/// Object name of the sheet (the name its context knows it by).
		/// </summary>
		public string SheetName
		{
			get { return SheetContext.SheetName; }
			set { SheetContext.SheetName = value; }
		}

		/// <summary>
		/// Object name of the binder holding the sheet.
		/// </summary>
		public string BinderName
		{
			get { return SheetContext.BinderName; }
			set { SheetContext.BinderName = value; }
		}

		/// <summary>
		/// Runs the report and shows it the first time the sheet is shown.
		/// </summary>
		public override void Initialize(bool loadInitialContext)
		{
			if (report == null)
			{
				return;
			}
			// Running the report on the sheet's data and showing its pages is the report engine's work (later pass).
			throw new NotImplementedException();
		}
	}
}

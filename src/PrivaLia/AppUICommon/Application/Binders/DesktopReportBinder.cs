using PrivaLia.Application.Binders;
using PrivaLia.AppSpec.Reports;
using System;

namespace PrivaLia.AppUICommon.Application.Binders
{
	/// <summary>
	/// A binder standing for a desktop report of the repository; its one sheet shows the report.
	/// </summary>
	public class DesktopReportBinder : CVBinder
	{
		private readonly ReportSpec reportSpec;

		/// <summary>
		/// The binder of the report: named after the report, with the report's record id.
		/// </summary>
		public DesktopReportBinder(ReportSpec reportSpec)
			: base(reportSpec.AppSpecification.RecordId, reportSpec.AppSpecification.ObjectName, reportSpec.AppSpecification.ObjectName)
		{
			this.reportSpec = reportSpec;
			CVSheet sheet = new CVSheet();
			sheet.RecordId = RecordId;
			sheet.Name = Name;
			sheet.ObjectName = Name;
			sheet.ClassName = ClassName;
			SheetList.Add(sheet);
		}

		/// <summary>
		/// The report's name, also after a rename.
		/// </summary>
		public override string Name
		{
			get { return reportSpec == null ? base.Name : reportSpec.AppSpecification.ObjectName; }
			set { base.Name = value; }
		}

		/// <summary>
		/// The report's specification.
		/// </summary>
		public ReportSpec ReportSpec
		{
			get { return reportSpec; }
		}
	}
}

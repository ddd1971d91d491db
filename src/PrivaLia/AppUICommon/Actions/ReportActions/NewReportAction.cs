using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.ReportActions
{
	/// <summary>
	/// Creates a new desktop report of a type (chart, pivot...).
	/// </summary>
	public class NewReportAction : BaseAction
	{
		private readonly ReportType reportType;

		/// <summary>
		/// Creates the action for the report type.
		/// </summary>
		public NewReportAction(BinderController controller, ReportType reportType)
			: base(controller)
		{
			this.reportType = reportType;
			Text = string.Format("New {0} Report", reportType);
		}

		/// <summary>
		/// The binder controller.
		/// </summary>
		public new BinderController Controller
		{
			get { return (BinderController)base.Controller; }
		}

		/// <summary>
		/// The type of report created.
		/// </summary>
		public ReportType ReportType
		{
			get { return reportType; }
		}

		/// <summary>
		/// NewReport.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.NewReport; }
		}

		/// <summary>
		/// A new report is designed against the schema and stored in the server's report
		/// repository (later pass).
		/// </summary>
		public override void DoAction()
		{
			throw new NotImplementedException();
		}
	}
}

using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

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
		/// Stores a new report of the type in the server's repository under a name no report has
		/// ("New Chart Report", "New Chart Report 2", ...); the catalog then offers to rename it.
		/// </summary>
		public override void DoAction()
		{
			AppObjectRepository repository = CVEngine.Instance.GetAppObjectProvider();
			ReportSpec reportSpec = new ReportSpec { ReportType = reportType, AppObjectName = Text };
			for (int i = 2; repository.Find<ReportSpec>(reportSpec.AppObjectName) != null; i++)
			{
				reportSpec.AppObjectName = string.Format("{0} {1}", Text, i);
			}
			repository.Save(reportSpec, new AppSpecChangeInfo(CVEngine.Instance.CurrentUser.Name, "New report"));
		}
	}
}

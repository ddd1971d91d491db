using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.ReportActions
{
	/// <summary>
	/// Renames the current desktop report; the program renames it where it shows it.
	/// </summary>
	public abstract class RenameReportAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the binder controller.
		/// </summary>
		protected RenameReportAction(BinderController controller)
			: base(controller)
		{
			Text = "Rename Report";
		}

		/// <summary>
		/// The binder controller.
		/// </summary>
		public new BinderController Controller
		{
			get { return (BinderController)base.Controller; }
		}

		/// <summary>
		/// RenameReport.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.RenameReport; }
		}

		/// <summary>
		/// Enabled while the current binder is a desktop report.
		/// </summary>
		public override void DetermineState()
		{
			Enabled = Controller.CurrentBinder is PrivaLia.AppUICommon.Application.Binders.DesktopReportBinder;
		}
	}
}

using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Tools > Dashboard Manager: MainFormController.ShowDashboardManager.
	/// </summary>
	public class DashboardManagerAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public DashboardManagerAction(MainFormController controller)
			: base(controller)
		{
			Text = "Dashboard Manager...";
		}

		/// <summary>
		/// The main window's controller.
		/// </summary>
		public new MainFormController Controller
		{
			get { return (MainFormController)base.Controller; }
		}

		/// <summary>
		/// DashboardManager.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.DashboardManager; }
		}

		/// <summary>
		/// Opens the dashboard manager.
		/// </summary>
		public override void DoAction()
		{
			Controller.ShowDashboardManager();
		}
	}
}

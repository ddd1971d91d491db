using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon.Actions.BinderActions
{
	/// <summary>
	/// Opens the current binder in a window of its own (OpenBinderNewWindow).
	/// </summary>
	public class OpenBinderNewWindowAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the binder controller.
		/// </summary>
		public OpenBinderNewWindowAction(BinderController controller)
			: base(controller)
		{
			Text = "Open In New Window";
		}

		/// <summary>
		/// The binder controller.
		/// </summary>
		public new BinderController Controller
		{
			get { return (BinderController)base.Controller; }
		}

		/// <summary>
		/// OpenBinderNewWindow.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.OpenBinderNewWindow; }
		}

		/// <summary>
		/// Enabled while there is a current binder.
		/// </summary>
		public override void DetermineState()
		{
			Enabled = Controller.CurrentBinder != null;
		}

		/// <summary>
		/// Opens the current binder in a new window.
		/// </summary>
		public override void DoAction()
		{
			Controller.LoadCurrentBinder(BinderManagementStatus.OpenBinderNewWindow);
		}
	}
}

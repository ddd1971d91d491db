using System;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Brings a loaded binder to the front (an entry of the Window menu).
	/// </summary>
	public class ShowBinderAction : BaseAction
	{
		private readonly CVBinder binder;

		/// <summary>
		/// Creates the action for the binder; its text is the binder's name.
		/// </summary>
		public ShowBinderAction(BinderController controller, CVBinder binder)
			: base(controller)
		{
			this.binder = binder;
			Text = binder.Name;
		}

		/// <summary>
		/// The binder controller.
		/// </summary>
		public new BinderController Controller
		{
			get { return (BinderController)base.Controller; }
		}

		/// <summary>
		/// The binder shown.
		/// </summary>
		public CVBinder Binder
		{
			get { return binder; }
		}

		/// <summary>
		/// ShowBinder.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.ShowBinder; }
		}

		/// <summary>
		/// Checked while the binder is the current one.
		/// </summary>
		public override void DetermineState()
		{
			IsChecked = Controller.CurrentBinder != null && Controller.CurrentBinder.RecordId == binder.RecordId;
		}

		/// <summary>
		/// Makes the binder current and brings it to the front.
		/// </summary>
		public override void DoAction()
		{
			Controller.CurrentBinder = binder;
			// A hidden binder has no window to bring forward: it is shown in the main window again.
			if (Controller.IsDisplayedInView())
			{
				Controller.ShowCurrentBinder();
			}
			else
			{
				Controller.LoadCurrentBinder(BinderManagementStatus.OpenBinder);
			}
		}
	}
}

using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon
{
	/// <summary>
	/// Chooses the layout state (Global, Workflow, Profile...) whose binder and navigation layout is kept.
	/// </summary>
	public class ChangeLayoutStateAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the user preferences controller.
		/// </summary>
		public ChangeLayoutStateAction(UserPrefsController controller)
			: base(controller)
		{
			Text = "Layout State";
		}

		/// <summary>
		/// The user preferences controller.
		/// </summary>
		public new UserPrefsController Controller
		{
			get { return (UserPrefsController)base.Controller; }
		}

		/// <summary>
		/// ChangeLayoutState.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.ChangeLayoutState; }
		}

		/// <summary>
		/// Without a chosen state there is nothing to change.
		/// </summary>
		public override void DoAction()
		{
		}

		/// <summary>
		/// Makes the chosen LayoutState the user's and tells the views (Layout).
		/// </summary>
		public override void DoAction(object value)
		{
			if (value is LayoutState)
			{
				Controller.UISettings.LayoutState = (LayoutState)value;
				Controller.UpdateUIState(UISettingsEventArgs.UISettingsHint.Layout);
			}
		}
	}
}

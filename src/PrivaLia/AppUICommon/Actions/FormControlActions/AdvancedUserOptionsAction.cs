using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.FormControlActions
{
	/// <summary>
	/// The right to the options page "Advanced Options": the options dialog shows the page only when the user
	/// has permission for this action.
	/// </summary>
	public class AdvancedUserOptionsAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public AdvancedUserOptionsAction(MainFormController controller)
			: base(controller)
		{
			Text = "Advanced Options";
		}

		/// <summary>
		/// AdvancedUserOptions.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.AdvancedUserOptions; }
		}

		/// <summary>
		/// Nothing: the right is checked by the options dialog, never invoked.
		/// </summary>
		public override void DoAction()
		{
		}
	}
}

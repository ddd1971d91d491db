using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.FormControlActions
{
	/// <summary>
	/// The right to the options page "User Options": the options dialog shows the page only when the user
	/// has permission for this action.
	/// </summary>
	public class UserOptionsAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public UserOptionsAction(MainFormController controller)
			: base(controller)
		{
			Text = "User Options";
		}

		/// <summary>
		/// UserOptions.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.UserOptions; }
		}

		/// <summary>
		/// Nothing: the right is checked by the options dialog, never invoked.
		/// </summary>
		public override void DoAction()
		{
		}
	}
}

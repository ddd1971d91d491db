/*
 * Help menu action that brings up the main form's help panel when run, and supplies its action
 * name and icon file name for display.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Commands;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Actions.HelpActions
{
	/// <summary>
	/// Stated outright so the action's id follows ActionNameCategory.HelpPrivaLia.
	/// </summary>
	[ActionId(HasId = true)]
	public class HelpPrivaLiaAction : BaseAction
	{
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.HelpPrivaLia; }
		}

		/// <summary>
		/// The action requires a MainFormController, because this cast yields null for any other
		/// controller and DoAction calls through it.
		/// </summary>
		public MainFormController Controller
		{
			get { return base.Controller as MainFormController; }
		}

		public HelpPrivaLiaAction(MainFormController controller)
			: base(controller)
		{
			// Icon file name the action uses for its image.
			ImageFileName = "help2.ico";
		}

		public override void DoAction()
		{
			// show help system
			Controller.ActivateHelpPanel();
		}
	}
}

using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppClient.UI;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Actions.HelpActions
{
	/// <summary>
	/// When fired this action displays the AboutPrivaLia Dialog box.
	/// This includes version numbers and copyright information.
	/// </summary>
	public class HelpAboutPrivaLiaAction : AboutPrivaLiaAction
	{
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.HelpAbout; }
		}

		public HelpAboutPrivaLiaAction(MainFormController controller) : base(controller)
		{
		}

		/// <summary>
		/// The dialog result is not used; the dialog is only shown modally.
		/// </summary>
		public override void DoAction()
		{
			// a helpHTML object is not needed here because the the dialog is renderered
			// as HTML due to it's invisible frame.
			AboutDialog dialog = new AboutDialog();
			dialog.ShowDialog();
			dialog.Dispose();
		}
	}
}

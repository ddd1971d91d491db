using System;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.SpellCheckActions
{
	/// <summary>
	/// Tools > spell-check options.
	/// </summary>
	public class SpellCheckOptionsAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public SpellCheckOptionsAction(MainFormController controller)
			: base(controller)
		{
			Text = "Spelling Options...";
		}

		/// <summary>
		/// SpellCheckOptions.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.SpellCheckOptions; }
		}

		/// <summary>
		/// Lets the user choose the user dictionary of the spell check settings (no menu of the program shows this action).
		/// </summary>
		public override void DoAction()
		{
			new PrivaLia.AppUIWinForm.SpellCheckFileDialog(CVEngine.Instance.CurrentUser.UserSettings.SpellCheckSettings).BrowseUserDictionary();
		}
	}
}

using System;
using PrivaLia.AppUICommon.Actions;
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
		/// The spell-check options dialog is not among what the program calls (SpellCheck offers only
		/// AdministerDictionary); no menu shows this action yet.
		/// </summary>
		public override void DoAction()
		{
			throw new NotImplementedException();
		}
	}
}

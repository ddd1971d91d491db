using System;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.SpellCheckActions
{
	/// <summary>
	/// Tools > administer the spell-check dictionary; the program opens the dictionary dialog.
	/// </summary>
	public abstract class SpellCheckAdministerDictionaryAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		protected SpellCheckAdministerDictionaryAction(MainFormController controller)
			: base(controller)
		{
			Text = "Administer Dictionary...";
		}

		/// <summary>
		/// SpellCheckAdministerDictionary.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.SpellCheckAdministerDictionary; }
		}
	}
}

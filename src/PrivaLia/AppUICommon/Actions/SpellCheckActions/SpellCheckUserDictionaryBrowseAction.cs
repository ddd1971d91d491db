using System;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.SpellCheckActions
{
	/// <summary>
	/// Picks the user spell-check dictionary file of the system settings; the program opens the picker.
	/// </summary>
	public abstract class SpellCheckUserDictionaryBrowseAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the system settings controller.
		/// </summary>
		protected SpellCheckUserDictionaryBrowseAction(SystemSettingsController controller)
			: base(controller)
		{
			Text = "Browse User Dictionary...";
		}

		/// <summary>
		/// The system settings controller.
		/// </summary>
		public new SystemSettingsController Controller
		{
			get { return (SystemSettingsController)base.Controller; }
		}

		/// <summary>
		/// SpellCheckUserDictionaryBrowse.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.SpellCheckUserDictionaryBrowse; }
		}
	}
}

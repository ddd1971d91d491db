using System;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.SpellCheckActions
{
	/// <summary>
	/// Picks the system spell-check dictionary file of the system settings; the program opens the picker.
	/// </summary>
	public abstract class SpellCheckSystemDictionaryBrowseAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the system settings controller.
		/// </summary>
		protected SpellCheckSystemDictionaryBrowseAction(SystemSettingsController controller)
			: base(controller)
		{
			Text = "Browse System Dictionary...";
		}

		/// <summary>
		/// The system settings controller.
		/// </summary>
		public new SystemSettingsController Controller
		{
			get { return (SystemSettingsController)base.Controller; }
		}

		/// <summary>
		/// SpellCheckSystemDictionaryBrowse.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.SpellCheckSystemDictionaryBrowse; }
		}
	}
}

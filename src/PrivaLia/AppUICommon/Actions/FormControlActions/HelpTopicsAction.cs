using System;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions.FormControlActions
{
	/// <summary>
	/// Help > Help Topics: opens the help page of that name.
	/// </summary>
	public class HelpTopicsAction : HelpAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public HelpTopicsAction(MainFormController controller)
			: base(controller)
		{
			Text = "Help Topics";
		}

		/// <summary>
		/// HelpTopics.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.HelpTopics; }
		}
	}
}

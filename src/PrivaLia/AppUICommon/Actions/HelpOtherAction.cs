using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Help on other topics: opens the help page of that name.
	/// </summary>
	public class HelpOtherAction : HelpAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		public HelpOtherAction(MainFormController controller)
			: base(controller)
		{
			Text = "Other Help";
		}

		/// <summary>
		/// HelpOther.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.HelpOther; }
		}
	}
}

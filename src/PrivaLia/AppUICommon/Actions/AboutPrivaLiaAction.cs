using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Help > About; the program shows its about box in place of the help page.
	/// </summary>
	public abstract class AboutPrivaLiaAction : HelpAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		protected AboutPrivaLiaAction(MainFormController controller)
			: base(controller)
		{
			Text = "About PrivaLia";
		}

		/// <summary>
		/// HelpAbout.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.HelpAbout; }
		}
	}
}

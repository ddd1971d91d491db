using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Tools > Options; the program opens its options dialog.
	/// </summary>
	public abstract class OptionsAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		protected OptionsAction(MainFormController controller)
			: base(controller)
		{
			Text = "Options...";
		}

		/// <summary>
		/// Options.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.Options; }
		}
	}
}

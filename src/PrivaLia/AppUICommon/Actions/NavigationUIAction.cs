using System;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// View > Navigation; the program shows its navigation panel.
	/// </summary>
	public abstract class NavigationUIAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the main window's controller.
		/// </summary>
		protected NavigationUIAction(MainFormController controller)
			: base(controller)
		{
			Text = "Navigation";
		}

		/// <summary>
		/// NavigationUI.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.NavigationUI; }
		}
	}
}

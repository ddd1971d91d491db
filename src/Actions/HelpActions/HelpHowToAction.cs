using PrivaLia.Utility;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.Controllers;

namespace PrivaLia.AppClient.Actions.HelpActions
{
	/// <summary>
	/// The only thing this subclass adds is the HelpHowTo category name; all help behaviour comes
	/// from the HelpAction base, so a new help topic needs only another such override.
	/// </summary>
	[ActionIdAttribute(HasId = true)]
	public class HelpHowToAction : HelpAction
	{
		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <value>The name of the action.</value>
		public override ActionNameCategory NameOfAction
		{
			get
			{
				return ActionNameCategory.HelpHowTo;
			}
		}

		/// <summary>
		/// Initializes a new instance of the HelpHowToAction.
		/// </summary>
		/// <param name="controller">The controller.</param>
		public HelpHowToAction(MainFormController controller)
			:
			base(controller)
		{
		}
	}
}

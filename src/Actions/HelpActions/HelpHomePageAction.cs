/*
 * Help action for the help home page; it only supplies the HelpHomePage name category and passes
 * its controller on to HelpAction.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Actions.HelpActions
{
  [ActionId( HasId = true )]
	public class HelpHomePageAction : HelpAction
	{
    public override ActionNameCategory NameOfAction
    {
      get{return ActionNameCategory.HelpHomePage;
      }
    }
		public HelpHomePageAction(MainFormController controller):base( controller)
		{}
	}
}

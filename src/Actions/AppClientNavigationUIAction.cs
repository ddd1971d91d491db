/*
 * Desktop-client navigation action whose DoAction opens the navigation panel on the shared main
 * form without running the base DoAction.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppClient.UI;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppClient.Actions
{
	public class AppClientNavigationUIAction:NavigationUIAction
	{
		public AppClientNavigationUIAction(MainFormController controller) : base(controller)
		{}
		
		public override void DoAction()
		{
			PrivaLiaAppClient.MainForm.ShowNavPanel();
		}
	}
}

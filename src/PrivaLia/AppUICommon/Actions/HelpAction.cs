/*
 * Base for help actions: running one passes HelpUrl to Process.Start, and subclasses supply only
 * the controller.
 */
using System.Diagnostics;
using PrivaLia.AppUICommon.PrivaLiaSkins;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using PrivaLia.EventArguments;
using PrivaLia.Utility;

namespace PrivaLia.AppUICommon.Actions
{
	public abstract class HelpAction : BaseAction
	{
		protected HelpAction(BaseController controller)
			: base(controller)
		{
		}

		public override void DoAction()
		{
			// show help document
			Process.Start(HelpUrl);
		}	
	}
}

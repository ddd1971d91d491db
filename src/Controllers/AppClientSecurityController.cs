/*
 * Supplies the desktop pieces of SecurityController. Task-id prompts go to
 * PrivaLiaAppClient.PromptForTaskId, and error messages appear in a modal error message box.
 */
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.EventArguments;
using PrivaLia.AppEngine.Runtime;

namespace PrivaLia.AppClient.Controllers
{
	/// <summary>
	/// Security Management for desktop application
	/// </summary>
	public class AppClientSecurityController : SecurityController
	{
		protected override bool PromptForTaskId( out string taskId)
		{
			// Returns whatever the application prompt returns, with taskId as that prompt set it.
			return PrivaLiaAppClient.PromptForTaskId( out taskId );
		}

		protected override void OnError( string message )
		{
            MessageBox.Show(message, "PrivaLia Desktop", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}

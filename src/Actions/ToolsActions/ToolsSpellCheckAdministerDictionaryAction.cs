/*
 * Tools-menu action that opens dictionary administration through SpellCheck.AdministerDictionary,
 * passing the application's main form as the dialog owner.
 */
using System.Windows.Forms;
using PrivaLia.Admin.SpellChecker;
using PrivaLia.AppUICommon.Actions.SpellCheckActions;
using PrivaLia.AppUICommon.Commands;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using PrivaLia.Application.SpellChecker;

namespace PrivaLia.AppClient.Actions.ToolsActions
{
	public class ToolsSpellCheckAdministerDictionaryAction : SpellCheckAdministerDictionaryAction
	{
		public ToolsSpellCheckAdministerDictionaryAction(MainFormController controller)
			: base(controller)
		{
		}

		public override void DoAction()
		{
            SpellCheck.AdministerDictionary(PrivaLiaAppClient.MainForm);
		}
	}
}

/*
 * Opens a spell-check file dialog built on the controller's spell-check settings and starts
 * browsing for a system dictionary whenever the action runs.
 */
using System.Windows.Forms;
using PrivaLia.AppUICommon.Actions.SpellCheckActions;
using PrivaLia.AppUICommon.Commands;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppClient.Actions
{
	public class AppClientSpellCheckSystemDictionaryBrowseAction : SpellCheckSystemDictionaryBrowseAction
	{
		public AppClientSpellCheckSystemDictionaryBrowseAction(SystemSettingsController controller)
			: base(controller)
		{
		}

		public override void DoAction()
		{
			SpellCheckFileDialog dialog = new SpellCheckFileDialog(Controller.SpellCheckSettings);
			dialog.BrowseSystemDictionary();
		}
	}
}

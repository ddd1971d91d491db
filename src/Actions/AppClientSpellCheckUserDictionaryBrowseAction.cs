/*
 * Replaces the spell-check user-dictionary browse action with one that opens a
 * SpellCheckFileDialog built from the controller's spell-check settings and starts browsing for
 * the user dictionary. When no controller is present the action does nothing.
 */
using System;
using System.Windows.Forms;

using PrivaLia.AppUIWinForm;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUICommon.Actions.BaseActions;
using PrivaLia.AppUICommon.Actions.SpellCheckActions;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppClient.Actions
{
    //************************************************************************
    // Action class in Controller pattern
    //************************************************************************
    public class AppClientSpellCheckUserDictionaryBrowseAction : SpellCheckUserDictionaryBrowseAction
    {
        #region Public Constructors

        public AppClientSpellCheckUserDictionaryBrowseAction(SystemSettingsController controller)
            : base(controller)
        {
        }
        #endregion

        #region Public Methods

        public override void DoAction()
        {
            if (base.Controller != null)
            {
                // The dialog gets the controller's current settings object, so the browse works
                // against the same settings the controller holds.
                SpellCheckFileDialog dialog = new SpellCheckFileDialog(base.Controller.SpellCheckSettings);
                dialog.BrowseUserDictionary();
            }
        }
        #endregion
    }
}
